// Prefab data of the premium shop's boxes (Prefabs/PremiumShop/...): an equipment box with its name, stats and
// buy button, and a character box with its name, the Li-Ning player pictures (33-bg ... 36-bg) and buy button.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class PremiumShop
    {
        private static GameObject Box(string name)
        {
            GameObject root = Host.Build.Image(name, null).gameObject;
            Host.Build.Text("Price", Host.Build.Button("BtnBuy", root.transform).transform);
            return root;
        }

        [Prefab("Prefabs/PremiumShop/PremiumShopItemBox")]
        public static GameObject ItemBox()
        {
            GameObject root = Box("PremiumShopItemBox");
            Host.Build.Text("TxtItemName", root.transform);
            foreach (string stat in new[] { "TxtOff", "TxtDef", "TxtAcc" })
            {
                Host.Build.Text("TxtValue", Host.Build.Text(stat, root.transform).transform);
            }
            return root;
        }

        [Prefab("Prefabs/PremiumShop/PremiumShopCharacter")]
        public static GameObject Character()
        {
            GameObject root = Box("PremiumShopCharacter");
            Host.Build.Text("TxtCharacterName", root.transform);
            for (int id = 33; id <= 36; id++)
            {
                Host.Build.Image(id + "-bg", root.transform);
            }
            return root;
        }
    }
}
