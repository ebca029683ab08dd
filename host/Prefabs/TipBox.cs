// Prefab data of the tip box (Prefabs/Tip/TipBox): header, content, OK button and the box's UI controller.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class TipBox
    {
        [Prefab("Prefabs/Tip/TipBox")]
        public static GameObject Build()
        {
            GameObject root = Host.Build.Canvas("TipBox");
            GameObject box = Host.Build.Image("Box", root.transform).gameObject;
            // The UISystem sits on the inner Box, not on the canvas root. This same reference is
            // the one registered with the UIController below.
            UISystem system = box.AddComponent<UISystem>();
            Host.Build.Text("TipHeaderText", box.transform);
            Host.Build.Text("TipContentText", box.transform);
            // The controller must exist before the button is built, since the button's handler is
            // the controller's OnClickOkButton.
            TipBoxController controller = root.AddComponent<TipBoxController>();
            Host.Build.Button("BtnOK", box.transform, controller.OnClickOkButton);

            UIController ui = Host.Build.Object("TipBoxUIController", root.transform).AddComponent<UIController>();
            // The box's UISystem is registered under the name "TipBox" with a POP transition eased
            // by easeOutQuad.
            ui.allUI.Add(new TempUISystem("TipBox", system, TransitionType.POP, LeanTweenType.easeOutQuad));
            return root;
        }
    }
}
