// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout) as the OnGUI methods call it:
// nothing is drawn or laid out. The host presses a button by its label (GUI.Press, the
// "gui LABEL" command): the next button drawn with that label returns true, once.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public class GUIStyle
    {
        public FontStyle fontStyle;
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public static class GUI
    {
        private static readonly List<string> presses = new List<string>();
        private static GUISkin skinValue;

        public static Matrix4x4 matrix = Matrix4x4.identity;

        static GUI()
        {
            Engine.Resetting += () =>
            {
                presses.Clear();
                matrix = Matrix4x4.identity;
                skinValue = null;
            };
        }

        public static GUISkin skin
        {
            get { return skinValue ?? (skinValue = new GUISkin { name = "GameSkin" }); }
        }

        /// <summary>Asks for the next button drawn with this label to report a press.</summary>
        public static void Press(string label)
        {
            presses.Add(label);
        }

        internal static bool Pressed(string label)
        {
            return presses.Remove(label);
        }

        public static bool Button(Rect position, string text)
        {
            return Pressed(text);
        }

        public static void Box(Rect position, string text)
        {
        }

        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Pressed(text);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Space(float pixels)
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption MaxWidth(float maxWidth)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption MaxHeight(float maxHeight)
        {
            return new GUILayoutOption();
        }
    }
}
