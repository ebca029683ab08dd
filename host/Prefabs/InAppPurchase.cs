// Prefab data of the in-app purchase popups InAppPurchaseManager opens (Prefabs/InAppPurchase/IAPCanvas_Energy
// and IAPCanvas_Gold): the box with its title, text, three item buttons and Done, and the popups' UI controller.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class InAppPurchase
    {
        /// <summary>
        /// Builds both popups from one layout; for example, kind "Energy" gives the root
        /// "IAPCanvas_Energy" and the box "IAPBox_Energy".
        /// </summary>
        private static GameObject Canvas(string kind, bool goldTexts)
        {
            GameObject root = Host.Build.Canvas("IAPCanvas_" + kind);
            // The controller is added with no allUI entries.
            Host.Build.Object("IAP_UIController", root.transform).AddComponent<UIController>();
            GameObject box = Host.Build.Ui("IAPBox_" + kind, root.transform);
            box.AddComponent<UISystem>();
            Transform background = Host.Build.Image("IAPBackground", box.transform).transform;
            Host.Build.Text("Title_Txt", background);
            Host.Build.Text("SubText_Txt", background);
            for (int i = 1; i <= 3; i++)
            {
                Button item = Host.Build.Button("Item_Btn_" + i, background);
                // The energy popup's item buttons get no texts. The gold popup's three buttons all
                // use the child names "Amount_Txt" and "Cost_Txt", so only the parent path tells
                // them apart.
                if (!goldTexts) continue;
                Host.Build.Text("Amount_Txt", item.transform);
                Host.Build.Text("Cost_Txt", item.transform);
            }
            // Because Done is added after the loop, it is the background's last child.
            Host.Build.Button("Done_Button", background);
            return root;
        }

        [Prefab("Prefabs/InAppPurchase/IAPCanvas_Energy")]
        public static GameObject Energy()
        {
            return Canvas("Energy", false);
        }

        [Prefab("Prefabs/InAppPurchase/IAPCanvas_Gold")]
        public static GameObject Gold()
        {
            return Canvas("Gold", true);
        }
    }
}
