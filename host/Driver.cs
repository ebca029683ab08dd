// Plays the player's part for the host's typed commands and for the tests: starts the game
// (Resources root, data folder, builders), steps frames, clicks, drags, types, presses keys,
// touches the screen, and lists what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Driver
    {
        private const int SwipeFrames = 6;

        public static string RepositoryRoot()
        {
            foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "001_Assets", "src", "Assets", "Resources"))) return dir.FullName;
                }
            }
            throw new DirectoryNotFoundException("001_Assets/src/Assets/Resources not found above " + Environment.CurrentDirectory);
        }

        // Resets the engine stand-in and points it at the game's Resources and the given data folder.
        public static void Setup(string dataPath)
        {
            Engine.ResourcesRoot = Path.Combine(RepositoryRoot(), "001_Assets", "src", "Assets", "Resources");
            Engine.DataPath = dataPath;
            Engine.Reset();
            Builders.RegisterAll();
        }

        public static void Frames(int count)
        {
            Engine.Step(count);
        }

        public static void Wait(float seconds)
        {
            Engine.Step(Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-3)));
        }

        public static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) throw new ArgumentException("No active object at " + path);
            return go;
        }

        private static Vector3 ScreenPoint(GameObject go)
        {
            return go.transform.position;
        }

        // A Button runs its onClick (when active and interactable); else the pointer handlers get a press and a release.
        public static void Click(string path)
        {
            GameObject go = Find(path);
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                if (button.IsInteractable()) button.onClick.Invoke();
            }
            else
            {
                Vector3 at = ScreenPoint(go);
                PointerEventData data = new PointerEventData { position = at, pressPosition = at, pointerPress = go, clickTime = Time.unscaledTime };
                Input.SetMouse(at, true);
                foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                Input.SetMouse(at, false);
                foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
                foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
            }
            Frames(1);
        }

        // Press on the object, drag by (dx, dy) screen pixels, release.
        public static void Drag(string path, float dx, float dy)
        {
            GameObject go = Find(path);
            Vector3 from = ScreenPoint(go);
            Vector3 to = from + new Vector3(dx, dy, 0f);
            PointerEventData data = new PointerEventData { position = from, pressPosition = from, pointerPress = go };
            Input.SetMouse(from, true);
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            Frames(1);
            data.position = to;
            data.delta = new Vector2(dx, dy);
            data.dragging = true;
            Input.SetMouse(to, true);
            foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
            Frames(1);
            Input.SetMouse(to, false);
            foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            Frames(1);
        }

        public static void Type(string path, string text)
        {
            InputField field = Find(path).GetComponent<InputField>();
            field.text = text;
            Frames(1);
        }

        public static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Frames(1);
        }

        // One finger touches and lifts at a screen point (the mouse too).
        public static void Tap(float x, float y)
        {
            Vector3 at = new Vector3(x, y, 0f);
            Input.SetMouse(at, true);
            Input.SetTouches(new Touch { fingerId = 0, position = at, phase = TouchPhase.Began });
            Frames(1);
            Input.SetMouse(at, false);
            Input.SetTouches(new Touch { fingerId = 0, position = at, phase = TouchPhase.Ended });
            Frames(1);
            Input.SetTouches();
        }

        // One or two fingers move from their start points to their end points over a few frames.
        public static void Swipe(params Vector2[] startsAndEnds)
        {
            int fingers = startsAndEnds.Length / 2;
            for (int frame = 0; frame <= SwipeFrames; frame++)
            {
                Touch[] touches = new Touch[fingers];
                for (int f = 0; f < fingers; f++)
                {
                    Vector2 from = startsAndEnds[f * 2], to = startsAndEnds[f * 2 + 1];
                    Vector2 at = from + (to - from) * ((float)frame / SwipeFrames);
                    Vector2 previous = from + (to - from) * ((float)Math.Max(0, frame - 1) / SwipeFrames);
                    TouchPhase phase = frame == 0 ? TouchPhase.Began : frame == SwipeFrames ? TouchPhase.Ended : TouchPhase.Moved;
                    touches[f] = new Touch { fingerId = f, position = at, deltaPosition = at - previous, phase = phase };
                }
                Input.SetMouse(touches[0].position, frame < SwipeFrames);
                Input.SetTouches(touches);
                Frames(1);
            }
            Input.SetTouches();
        }

        // The next OnGUI button with this label is pressed.
        public static void Gui(string label)
        {
            GUI.Press(label);
            Frames(1);
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        // The loaded scene, then each active Text's path and text.
        public static List<string> Screen()
        {
            List<string> lines = new List<string> { "scene: " + Application.loadedLevelName };
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                if (!string.IsNullOrEmpty(text.text)) lines.Add(PathOf(text.transform) + ": " + text.text);
            }
            return lines;
        }
    }
}
