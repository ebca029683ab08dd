// Stand-in for UnityEngine.Object: names, instance ids, Unity's "fake null" for destroyed
// objects, Instantiate (a copy of a GameObject hierarchy), Destroy and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }

    public class Object
    {
        private static int nextId;

        internal int instanceId = ++nextId;
        internal bool destroyed;
        private string objectName = "";

        public HideFlags hideFlags;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Destroyed objects, and components made with "new" (no GameObject), are null, as in Unity.
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed || (o is Component && ((Component)o).owner == null);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, delay);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add(c);
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return Instantiate(original);
            Dictionary<Object, Object> map = CopyHierarchy(source, parent);
            return map[original];
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Assets are copied field by field here, so the arrays, lists and other objects
                // they hold stay shared with the original; Unity copies an asset's serialized data
                // into new ones.
                Object asset = (Object)original.MemberwiseClone();
                asset.instanceId = ++nextId;
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = CopyHierarchy(source, null);
            return map[original];
        }

        private static Dictionary<Object, Object> CopyHierarchy(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyObject(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Value is Component) Remap(pair.Value, map);
            }
            Transform rootT = root.transform;
            if (parent != null)
            {
                rootT.SetParent(parent, false);
            }
            Engine.Activate(root);
            return map;
        }

        private static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.CopyLocal(from);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // The clone starts with every field of the original, private and unserialized ones
                // included; Unity fills only serialized fields and leaves the rest at their
                // initial values.
                Component clone = (Component)c.MemberwiseClone();
                clone.instanceId = ++nextId;
                clone.ResetEngineState();
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in from.children.ToList())
            {
                GameObject childCopy = CopyObject(child.gameObject, map);
                childCopy.transform.SetParent(to, false);
            }
            return copy;
        }

        // Points references inside the copied hierarchy at the copies, and copies lists and arrays.
        private static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(target);
                    object remapped = RemapValue(value, map, 0);
                    if (!ReferenceEquals(value, remapped)) f.SetValue(target, remapped);
                }
            }
        }

        private static object RemapValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 3) return value;
            Object asObject = value as Object;
            if (!ReferenceEquals(asObject, null))
            {
                Object copy;
                return map.TryGetValue(asObject, out copy) ? copy : value;
            }
            Delegate call = value as Delegate;
            if (call != null)
            {
                // A listener set in the prefab on one of its own components calls the copy's component.
                Delegate[] calls = call.GetInvocationList();
                for (int i = 0; i < calls.Length; i++)
                {
                    Object target = calls[i].Target as Object;
                    Object copy;
                    if (!ReferenceEquals(target, null) && map.TryGetValue(target, out copy))
                        calls[i] = Delegate.CreateDelegate(calls[i].GetType(), copy, calls[i].Method);
                }
                return Delegate.Combine(calls);
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(RemapValue(array.GetValue(i), map, depth + 1), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type, value);
                for (int i = 0; i < list.Count; i++) list[i] = RemapValue(list[i], map, depth + 1);
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(value is string) && type.Assembly != typeof(object).Assembly)
            {
                object copy = MemberwiseCopy(value);
                // Base classes' private fields too (a Button's onClick keeps its listeners in UnityEvent).
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, RemapValue(f.GetValue(copy), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        private static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object MemberwiseCopy(object value)
        {
            return memberwiseClone.Invoke(value, null);
        }
    }
}
