// Part of the engine stand-in: what a Unity scene or prefab would hold in a component's
// serialized references. After a builder runs, each public or [SerializeField] field of an
// engine type that the builder left null gets a blank: a child GameObject named after the
// field carrying that component, or a blank asset named after the field.
using System;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal static void Fill(Component c)
        {
            if (c.destroyed || c.GetType().Assembly == typeof(Object).Assembly) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
                    Type type = f.FieldType;
                    if (!typeof(Object).IsAssignableFrom(type) || type.Assembly != typeof(Object).Assembly) continue;
                    if (!Object.IsNull(f.GetValue(c) as Object)) continue;
                    Object blank = Make(c, f.Name, type);
                    if (blank != null) f.SetValue(c, blank);
                }
            }
        }

        private static Object Make(Component holder, string name, Type type)
        {
            if (type == typeof(GameObject)) return Child(holder, name, false);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type == typeof(Renderer)) type = typeof(MeshRenderer);
                if (type == typeof(Collider)) type = typeof(BoxCollider);
                if (type == typeof(UI.Graphic)) type = typeof(UI.Image);
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
                GameObject child = Child(holder, name, type == typeof(RectTransform));
                if (type == typeof(Transform) || type == typeof(RectTransform)) return child.transform;
                return child.AddComponent(type);
            }
            if (type.IsAbstract || type == typeof(Object)) return null;
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        private static GameObject Child(Component holder, string name, bool rect)
        {
            GameObject child = new GameObject(name, rect || holder.transform is RectTransform);
            child.transform.SetParent(holder.transform, false);
            return child;
        }
    }
}
