// Stand-in for the Unity engine's serializer: which fields are serialized, their defaults on a new
// component, Instantiate's copy of a hierarchy, and JsonUtility over the same fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        static Type Element(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        static bool IsSerializable(Type type)
        {
            Type e = Element(type);
            if (e != null) return Element(e) == null && IsSerializable(e);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsGenericTypeDefinition) return false;
            return type.GetCustomAttribute<SerializableAttribute>() != null && !typeof(IDictionary).IsAssignableFrom(type);
        }

        static bool IsPlainClass(Type type)
        {
            return type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && Element(type) == null;
        }

        /// <summary>Null arrays and lists become empty, null strings "", null serializable classes new.</summary>
        internal static void InitNew(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object v = f.GetValue(target);
                Type t = f.FieldType;
                if (v == null)
                {
                    if (t == typeof(string)) f.SetValue(target, string.Empty);
                    else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (Element(t) != null) f.SetValue(target, Activator.CreateInstance(t));
                    else if (IsPlainClass(t))
                    {
                        object o = Activator.CreateInstance(t, true);
                        InitNew(o, depth + 1);
                        f.SetValue(target, o);
                    }
                }
                else if (IsPlainClass(t)) InitNew(v, depth + 1);
            }
        }

        internal static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map != null && map.TryGetValue(o, out Object m) ? m : o;
            Type e = Element(type);
            if (type.IsArray)
            {
                Array src = (Array)value, dst = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), e, map), i);
                return dst;
            }
            if (e != null)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Copy(item, e, map));
                return list;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        internal static string ToJson(object obj, bool pretty)
        {
            return Fields(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = pretty });
        }

        static JsonObject Fields(object value)
        {
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(value.GetType())) o[f.Name] = ToNode(f.GetValue(value), f.FieldType);
            return o;
        }

        static JsonNode ToNode(object value, Type type)
        {
            Type e = Element(type);
            if (e != null)
            {
                JsonArray a = new JsonArray();
                if (value != null) foreach (object item in (IEnumerable)value) a.Add(ToNode(item, e));
                return a;
            }
            if (type == typeof(string)) return JsonValue.Create((string)value ?? string.Empty);
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt32(value));
            if (type == typeof(bool)) return JsonValue.Create((bool)value);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToDouble(value));
            // Every object reference is written as instanceID 0 in this stub. Unity's JsonUtility
            // writes the referenced object's real instance ID.
            if (typeof(Object).IsAssignableFrom(type)) return new JsonObject { ["instanceID"] = 0 };
            return Fields(value ?? Activator.CreateInstance(type, true));
        }

        internal static void Overwrite(JsonObject json, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!json.TryGetPropertyValue(f.Name, out JsonNode node) || node == null) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(target, FromNode(node, f.FieldType, f.GetValue(target)));
            }
        }

        internal static object FromNode(JsonNode node, Type type, object existing = null)
        {
            Type e = Element(type);
            if (e != null)
            {
                JsonArray a = node.AsArray();
                IList items = type.IsArray ? (IList)Array.CreateInstance(e, a.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < a.Count; i++)
                {
                    object item = FromNode(a[i], e);
                    if (type.IsArray) items[i] = item; else items.Add(item);
                }
                return items;
            }
            if (type == typeof(string)) return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (type == typeof(bool)) return node.GetValueKind() == JsonValueKind.True || node.GetValueKind() == JsonValueKind.Number && node.GetValue<double>() != 0;
            if (type.IsEnum) return Enum.ToObject(type, (int)Number(node));
            if (type.IsPrimitive) return Convert.ChangeType(Number(node), type, CultureInfo.InvariantCulture);
            object target = type.IsValueType ? (existing ?? Activator.CreateInstance(type)) : (existing ?? Activator.CreateInstance(type, true));
            Overwrite(node.AsObject(), target);
            return target;
        }

        static double Number(JsonNode node)
        {
            if (node.GetValueKind() == JsonValueKind.String) return double.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture);
            return node.GetValue<double>();
        }
    }

    static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // A source that is neither a GameObject nor a Component, such as a ScriptableObject,
            // reaches Copy with no map and comes back as the same instance. Unity's Instantiate
            // returns a new object with copied fields.
            if (source == null) return (T)Serialization.Copy(original, original.GetType(), null);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Build(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    Serialization.CopyFields(from, pair.Value, map);
                    if (from is Behaviour b) ((Behaviour)pair.Value).SetEnabledQuietly(b.enabled);
                }
            }
            Transform t = root.tr;
            if (parent != null)
            {
                t.parentTr = parent;
                parent.children.Add(t);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            if (root.activeInHierarchy) Engine.ActiveChanged(root, false);
            return (T)map[original];
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.tr is RectTransform) { layer = source.layer, tag = source.tag };
            go.self = source.self;
            Transform t = go.tr, s = source.tr;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (t is RectTransform rt) rt.sizeDelta = ((RectTransform)s).sizeDelta;
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponentInternal(c.GetType());
            foreach (Transform child in s.children)
            {
                GameObject copy = Build(child.go, map);
                copy.tr.parentTr = t;
                t.children.Add(copy.tr);
            }
            return go;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return Serialization.ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint) { return Serialization.ToJson(obj, prettyPrint); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Serialization.Overwrite(JsonNode.Parse(json).AsObject(), objectToOverwrite);
        }
    }
}
