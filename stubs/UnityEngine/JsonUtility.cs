// Stand-in for the Unity engine: JsonUtility over the fields that Unity serialises (public and
// [SerializeField] ones, lists and arrays, nested [Serializable] classes, enums as numbers), and
// PlayerPrefs kept in a file under Application.persistentDataPath. A field holding an asset is
// written as the asset's Resources name and loaded back through Resources.Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Write(obj, obj.GetType()).ToJsonString();

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default;
            object target = Activator.CreateInstance(typeof(T), true);
            Fill(JsonNode.Parse(json)?.AsObject(), target);
            return (T)target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Fill(JsonNode.Parse(json)?.AsObject(), objectToOverwrite);

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                chain.Insert(0, t);
            // Field types are not checked for [Serializable] here, whereas Unity skips fields
            // whose class lacks that attribute.
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsNotSerialized && !f.IsInitOnly);
        }

        static JsonNode Write(object value, Type type)
        {
            // A null field of a plain class becomes JSON null here, whereas Unity writes it as an
            // object holding that class's default field values.
            if (value == null)
                return typeof(Object).IsAssignableFrom(type) ? JsonValue.Create("") : IsList(type) ? new JsonArray() : null;
            // Unity writes an asset reference as an object holding its instance ID, not as a name.
            if (value is Object asset)
                return JsonValue.Create(asset ? asset.name : "");
            if (type.IsEnum)
                return JsonValue.Create(Convert.ToInt64(value));
            if (value is string text)
                return JsonValue.Create(text);
            if (value is bool flag)
                return JsonValue.Create(flag);
            if (type.IsPrimitive || value is decimal)
                return JsonNode.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (IsList(type))
            {
                var array = new JsonArray();
                foreach (object item in (IEnumerable)value)
                    array.Add(Write(item, ElementType(type)));
                return array;
            }
            var node = new JsonObject();
            foreach (FieldInfo field in Fields(type))
                node[field.Name] = Write(field.GetValue(value), field.FieldType);
            return node;
        }

        static void Fill(JsonObject node, object target)
        {
            if (node == null)
                return;
            foreach (FieldInfo field in Fields(target.GetType()))
                if (node.TryGetPropertyValue(field.Name, out JsonNode value))
                    field.SetValue(target, Read(value, field.FieldType, field.GetValue(target)));
        }

        static object Read(JsonNode node, Type type, object existing = null)
        {
            if (node == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                string name = node.GetValue<string>();
                return string.IsNullOrEmpty(name) ? null : Resources.Load(name, type);
            }
            if (type == typeof(string))
                return node is JsonValue text && text.TryGetValue(out string str) ? str : node.ToJsonString();
            if (type.IsEnum)
                return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(bool))
                return node.GetValue<bool>();
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (IsList(type))
            {
                Type elementType = ElementType(type);
                var items = node.AsArray().Select(n => Read(n, elementType)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            object target = existing ?? Activator.CreateInstance(type, true);
            Fill(node.AsObject(), target);
            return target;
        }

        static bool IsList(Type type) => type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));

        static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string _loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value) => Set(key, value);

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Every change is written to the file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
