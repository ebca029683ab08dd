// Part of the engine stand-in: reads the stand-in's JSON data files into objects the way
// Unity's serializer fills them: public and [SerializeField] fields, lists, arrays, enums
// (by name or number), nested [Serializable] classes and structs, and asset references
// written as Resources paths. An asset reference may also be an object: its "path" is the
// Resources path and its other properties set the asset's fields, e.g. an AudioClip's length:
//     "hitSound": {"path": "Audio/SFX/hit", "length": 0.8}
// (a blank AudioClip is 1 s long otherwise; the loaded asset is shared, so the length sticks to it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal static void Populate(object target, JsonElement json)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    JsonElement value;
                    if (json.TryGetProperty(f.Name, out value)) f.SetValue(target, Read(f.FieldType, value));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static object Read(Type type, JsonElement json)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type == typeof(int)) return json.GetInt32();
            if (type == typeof(long)) return json.GetInt64();
            if (type == typeof(float)) return json.GetSingle();
            if (type == typeof(double)) return json.GetDouble();
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String
                    ? Enum.Parse(type, json.GetString())
                    : Enum.ToObject(type, json.GetInt32());
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (json.ValueKind != JsonValueKind.Object) return Resources.Load(json.GetString(), type);
                JsonElement path;
                Object asset = json.TryGetProperty("path", out path) ? Resources.Load(path.GetString(), type) : null;
                if (asset != null) Populate(asset, json);
                return asset;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray()) array.SetValue(Read(element, item), i++);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(element, item));
                return list;
            }
            object value = Activator.CreateInstance(type, true);
            Populate(value, json);
            return value;
        }
    }
}
