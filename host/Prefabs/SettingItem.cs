// Prefab data of the settings screen's rows (Prefabs/Ui/Settings/SettingItemType1 and 2, two
// backgrounds that alternate): the setting's title, its value and the arrows that change it.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class SettingItem
    {
        private static GameObject Row(string name)
        {
            GameObject root = Host.Build.Image(name, null).gameObject;
            Host.Build.Text("Title", root.transform);
            Host.Build.Text("Value", root.transform);
            Host.Build.Button("ArrowLeft", root.transform);
            Host.Build.Button("ArrowRight", root.transform);
            return root;
        }

        [Prefab("Prefabs/Ui/Settings/SettingItemType1")]
        public static GameObject Type1()
        {
            return Row("SettingItemType1");
        }

        [Prefab("Prefabs/Ui/Settings/SettingItemType2")]
        public static GameObject Type2()
        {
            return Row("SettingItemType2");
        }
    }
}
