// Stand-in for Unity's UnityEngine.JsonUtility (the engine is not available here): Unity's field rules by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The top-level object needs no [Serializable]; nested ones do, as in Unity.
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || obj is string || t.IsArray || obj is IList) return "{}";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions
                {
                    Indented = prettyPrint,
                    Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                }))
                {
                    WriteObject(w, obj, 0);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(MonoBehaviour)
                && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Cloner.IsSerialized(f)) yield return f;
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (type == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (type == typeof(float)) w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double)) w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (type.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (type == typeof(char)) w.WriteNumberValue((char)v);
            else if (type == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (type.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (type.IsArray || v is IList || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IEnumerable)v)
                        WriteValue(w, item, elem, depth);
                w.WriteEndArray();
            }
            else if (depth < 10)
                WriteObject(w, v ?? Cloner.CreateInstance(type), depth + 1);
            else
                w.WriteNullValue();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = Cloner.CreateInstance(type);
            ReadObject(Parse(json), obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            ReadObject(Parse(json), objectToOverwrite);
        }

        static JsonObject Parse(string json)
        {
            if (string.IsNullOrEmpty(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            try
            {
                if (JsonNode.Parse(json) is JsonObject o) return o;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            throw new ArgumentException("JSON must represent an object type.");
        }

        static void ReadObject(JsonObject node, object obj)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
                if (node.TryGetPropertyValue(f.Name, out JsonNode value))
                {
                    object current = f.GetValue(obj);
                    if (TryRead(value, f.FieldType, current, out object result))
                        f.SetValue(obj, result);
                }
        }

        static bool TryRead(JsonNode n, Type type, object current, out object result)
        {
            result = null;
            try
            {
                if (typeof(Object).IsAssignableFrom(type)) return false;
                if (type == typeof(string))
                {
                    if (n is JsonValue sv && sv.GetValueKind() == JsonValueKind.String) result = sv.GetValue<string>();
                    else if (n != null) result = n.ToJsonString();
                    return n != null;
                }
                if (type == typeof(bool))
                {
                    result = n.GetValueKind() == JsonValueKind.True;
                    return n.GetValueKind() == JsonValueKind.True || n.GetValueKind() == JsonValueKind.False;
                }
                if (type.IsEnum)
                {
                    result = Enum.ToObject(type, ReadNumber(n, typeof(long)));
                    return true;
                }
                if (type.IsPrimitive)
                {
                    result = ReadNumber(n, type);
                    return true;
                }
                if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    if (!(n is JsonArray arr)) return false;
                    Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                    foreach (JsonNode item in arr)
                        list.Add(TryRead(item, elem, null, out object e) ? e : (elem.IsValueType ? Activator.CreateInstance(elem) : null));
                    if (type.IsArray)
                    {
                        Array a = Array.CreateInstance(elem, list.Count);
                        list.CopyTo(a, 0);
                        result = a;
                    }
                    else result = list;
                    return true;
                }
                if (n is JsonObject o)
                {
                    object target = current ?? Cloner.CreateInstance(type);
                    ReadObject(o, target);
                    result = target;
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException)
            {
            }
            return false;
        }

        static object ReadNumber(JsonNode n, Type type)
        {
            JsonValue v = (JsonValue)n;
            string text = v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
            if (type == typeof(float) || type == typeof(double))
                return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type);
            if (type == typeof(char)) return (char)long.Parse(text, CultureInfo.InvariantCulture);
            decimal d = decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return Convert.ChangeType(Math.Truncate(d), type, CultureInfo.InvariantCulture);
        }
    }
}
