// Prefab data of the selection screen's boxes: a character's avatar in the slide area (CharacterFullBox)
// and in the choice grid (CharacterHalfBox), a stadium's picture in the slide area (StadiumBig) and in
// the grid (StadiumBox, with its picture and name), and the lock laid over a locked choice.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class SelectionBoxes
    {
        [Prefab("Prefabs/Ui/CharacterAvatar/CharacterFullBox")]
        public static GameObject CharacterFullBox()
        {
            return Host.Build.Image("CharacterFullBox", null).gameObject;
        }

        [Prefab("Prefabs/Ui/CharacterAvatar/CharacterHalfBox")]
        public static GameObject CharacterHalfBox()
        {
            GameObject root = Host.Build.Image("CharacterHalfBox", null).gameObject;
            root.AddComponent<PointerClickHandler>();
            return root;
        }

        [Prefab("Prefabs/Ui/CharacterAvatar/LockedIcon")]
        public static GameObject CharacterLockedIcon()
        {
            return Host.Build.Image("LockedIcon", null).gameObject;
        }

        [Prefab("Prefabs/Ui/Stadium/StadiumBig")]
        public static GameObject StadiumBig()
        {
            return Host.Build.Image("StadiumBig", null).gameObject;
        }

        [Prefab("Prefabs/Ui/Stadium/StadiumBox")]
        public static GameObject StadiumBox()
        {
            GameObject root = Host.Build.Image("StadiumBox", null).gameObject;
            root.AddComponent<PointerClickHandler>();
            Host.Build.Image("ImgStadiumImage", root.transform);
            Host.Build.Text("TxtStadiumName", root.transform);
            return root;
        }

        [Prefab("Prefabs/Ui/Stadium/LockedIcon")]
        public static GameObject StadiumLockedIcon()
        {
            return Host.Build.Image("LockedIcon", null).gameObject;
        }
    }
}
