// Small helpers for the host's builders: named objects under a parent, UI objects and the
// components and values a scene or prefab file would hold.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        public static GameObject Object(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject Ui(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent)
        {
            return Ui(name, parent).AddComponent<Image>();
        }

        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        // The scene's UI camera, which the game finds by its tag.
        public static Camera UiCamera()
        {
            GameObject go = Object("UICamera");
            go.tag = "UICamera";
            return go.AddComponent<Camera>();
        }

        // A canvas root drawn by the UI camera.
        public static GameObject Canvas(string name)
        {
            GameObject go = Ui(name);
            go.AddComponent<Canvas>();
            return go;
        }
    }
}
