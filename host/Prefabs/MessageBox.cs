// Prefab data of the message boxes: the canvas they open on (Prefabs/Canvas/MessageBoxCanvas)
// and the confirmation, alert and dialog boxes (Prefabs/Ui/Share/...), with the names
// AlertMessageView finds.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class MessageBox
    {
        [Prefab("Prefabs/Canvas/MessageBoxCanvas")]
        public static GameObject Canvas()
        {
            GameObject root = Host.Build.Canvas("MessageBoxCanvas");
            // The UIController sits on a child named MessageBoxUIController, not on the canvas
            // itself.
            Host.Build.Object("MessageBoxUIController", root.transform).AddComponent<UIController>();
            return root;
        }

        /// <summary>
        /// The flags choose the optional parts. Confirmation gets btn_1 and btn_2, Alert gets btn_1
        /// only, and Dialog gets btn_1 plus DialogImage. Each text, whether in the box or on a
        /// button, is a child named "Text", told apart by its parent.
        /// </summary>
        private static GameObject Box(string name, string textBox, bool secondButton, bool image)
        {
            GameObject root = Host.Build.Ui(name);
            root.AddComponent<UISystem>();
            Host.Build.Text("Text", Host.Build.Image(textBox, root.transform).transform);
            Host.Build.Text("Text", Host.Build.Button("btn_1", root.transform).transform);
            if (secondButton) Host.Build.Text("Text", Host.Build.Button("btn_2", root.transform).transform);
            if (image) Host.Build.Image("DialogImage", root.transform);
            // AlertMessageView is added last, after every named child it may look for is already
            // in place.
            root.AddComponent<AlertMessageView>();
            return root;
        }

        [Prefab("Prefabs/Ui/Share/ConfirmationMessage")]
        public static GameObject Confirmation()
        {
            return Box("ConfirmationMessage", "ConfirmationPopUpBox", true, false);
        }

        [Prefab("Prefabs/Ui/Share/AlertMessage")]
        public static GameObject Alert()
        {
            return Box("AlertMessage", "AlertPopUpBox", false, false);
        }

        [Prefab("Prefabs/Ui/Share/DialogMessage")]
        public static GameObject Dialog()
        {
            return Box("DialogMessage", "DialogPopUpBox", false, true);
        }

        // The small spinner shown while the player's data is saved.
        [Prefab("Prefabs/Ui/Share/LoadingIndicator")]
        public static GameObject LoadingIndicator()
        {
            // The indicator is a canvas with one Image child; the loading overlay below has the
            // same shape under other names.
            GameObject root = Host.Build.Canvas("LoadingIndicator");
            Host.Build.Image("Indicator", root.transform);
            return root;
        }

        // The in-scene loading overlay (SceneManager.InSceneLoadingStart).
        [Prefab("Textures/Loading")]
        public static GameObject Loading()
        {
            GameObject root = Host.Build.Canvas("Loading");
            Host.Build.Image("Image", root.transform);
            return root;
        }
    }
}
