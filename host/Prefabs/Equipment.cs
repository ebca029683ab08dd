// Prefab data of the equipment icons (Prefabs/Equipment/<Type>/<id>, EquipmentList.xml's paths): the
// game shop lays one on each page of its item list. Art is blank: a UI image named after the item id.
using UnityEngine;

namespace Host.Prefabs
{
    public static class Equipment
    {
        /// <summary>
        /// PrefabAttribute allows several uses per method, so RegisterAll registers a separate Func
        /// delegate for each of these 46 paths (12 racquets, 12 clothes, 11 pants, 11 shoes). All
        /// of those delegates call Icon.
        /// </summary>
        [Prefab("Prefabs/Equipment/Racquet/100"), Prefab("Prefabs/Equipment/Racquet/101"), Prefab("Prefabs/Equipment/Racquet/102"), Prefab("Prefabs/Equipment/Racquet/103")]
        [Prefab("Prefabs/Equipment/Racquet/104"), Prefab("Prefabs/Equipment/Racquet/105"), Prefab("Prefabs/Equipment/Racquet/106"), Prefab("Prefabs/Equipment/Racquet/110")]
        [Prefab("Prefabs/Equipment/Racquet/130"), Prefab("Prefabs/Equipment/Racquet/131"), Prefab("Prefabs/Equipment/Racquet/132"), Prefab("Prefabs/Equipment/Racquet/133")]
        [Prefab("Prefabs/Equipment/Clothes/200"), Prefab("Prefabs/Equipment/Clothes/201"), Prefab("Prefabs/Equipment/Clothes/202"), Prefab("Prefabs/Equipment/Clothes/203")]
        [Prefab("Prefabs/Equipment/Clothes/204"), Prefab("Prefabs/Equipment/Clothes/205"), Prefab("Prefabs/Equipment/Clothes/206"), Prefab("Prefabs/Equipment/Clothes/210")]
        [Prefab("Prefabs/Equipment/Clothes/230"), Prefab("Prefabs/Equipment/Clothes/231"), Prefab("Prefabs/Equipment/Clothes/232"), Prefab("Prefabs/Equipment/Clothes/233")]
        [Prefab("Prefabs/Equipment/Pants/300"), Prefab("Prefabs/Equipment/Pants/301"), Prefab("Prefabs/Equipment/Pants/302"), Prefab("Prefabs/Equipment/Pants/303")]
        [Prefab("Prefabs/Equipment/Pants/304"), Prefab("Prefabs/Equipment/Pants/305"), Prefab("Prefabs/Equipment/Pants/306"), Prefab("Prefabs/Equipment/Pants/330")]
        [Prefab("Prefabs/Equipment/Pants/331"), Prefab("Prefabs/Equipment/Pants/332"), Prefab("Prefabs/Equipment/Pants/333")]
        [Prefab("Prefabs/Equipment/Shoes/400"), Prefab("Prefabs/Equipment/Shoes/401"), Prefab("Prefabs/Equipment/Shoes/402"), Prefab("Prefabs/Equipment/Shoes/403")]
        [Prefab("Prefabs/Equipment/Shoes/404"), Prefab("Prefabs/Equipment/Shoes/405"), Prefab("Prefabs/Equipment/Shoes/406"), Prefab("Prefabs/Equipment/Shoes/430")]
        [Prefab("Prefabs/Equipment/Shoes/431"), Prefab("Prefabs/Equipment/Shoes/432"), Prefab("Prefabs/Equipment/Shoes/433")]
        public static GameObject Icon()
        {
            // A null parent makes Build.Ui skip SetParent, so every icon is a parentless root. The
            // object is named "Icon" whichever path it was loaded under.
            GameObject root = Host.Build.Image("Icon", null).gameObject;
            ((RectTransform)root.transform).sizeDelta = new Vector2(300f, 300f);
            // Each call returns a new object, so two loads never share one icon.
            return root;
        }
    }
}
