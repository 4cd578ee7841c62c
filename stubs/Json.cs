// Stand-in for UnityEngine.JsonUtility over System.Text.Json, with Unity's field rules (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options))
                WriteObject(writer, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc)
            {
                object result = SerializationRules.New(type);
                if (doc.RootElement.ValueKind == JsonValueKind.Object) ReadFields(result, doc.RootElement, type, 0);
                return result;
            }
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            if (depth <= 10)
                foreach (FieldInfo f in SerializationRules.Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { WriteReal(w, (float)v); return; }
            if (t == typeof(double)) { WriteReal(w, (double)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((int)(char)v); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (SerializationRules.IsObjectReference(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && !Object.IsNull(o) ? o.GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (SerializationRules.IsEvent(t)) { w.WriteStartObject(); w.WriteEndObject(); return; }
            Type element = SerializationRules.CollectionElement(t);
            if (element != null)
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IEnumerable)v) WriteValue(w, item, element, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (SerializationRules.IsSerializableClass(t))
            {
                WriteObject(w, v ?? SerializationRules.New(t), t, depth);
                return;
            }
            w.WriteNullValue();
        }

        static void WriteReal(Utf8JsonWriter w, double d)
        {
            if (double.IsFinite(d)) w.WriteNumberValue(d);
            else w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
        }

        static void WriteReal(Utf8JsonWriter w, float f)
        {
            if (float.IsFinite(f)) w.WriteNumberValue(f);
            else w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
        }

        // ---- reading ----

        static void ReadFields(object target, JsonElement e, Type type, int depth)
        {
            foreach (FieldInfo f in SerializationRules.Fields(type))
                if (e.TryGetProperty(f.Name, out JsonElement p))
                    f.SetValue(target, ReadValue(p, f.FieldType, f.GetValue(target), depth + 1));
        }

        static object ReadValue(JsonElement e, Type t, object existing, int depth)
        {
            JsonValueKind kind = e.ValueKind;
            if (t == typeof(string)) return kind == JsonValueKind.String ? e.GetString() : existing;
            if (t == typeof(bool)) return kind == JsonValueKind.True ? true : kind == JsonValueKind.False ? false : existing;
            if (t.IsEnum) return kind == JsonValueKind.Number && e.TryGetInt64(out long ev) ? Enum.ToObject(t, ev) : existing;
            if (t.IsPrimitive)
            {
                double d;
                if (kind == JsonValueKind.Number)
                {
                    if (t == typeof(long) && e.TryGetInt64(out long l)) return l;
                    if (t == typeof(ulong) && e.TryGetUInt64(out ulong ul)) return ul;
                    d = e.GetDouble();
                }
                else if (kind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { }
                else return existing;
                if (t == typeof(float)) return (float)d;
                if (t == typeof(double)) return d;
                if (t == typeof(char)) return (char)(int)d;
                return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (SerializationRules.IsObjectReference(t) || SerializationRules.IsEvent(t)) return existing;
            Type element = SerializationRules.CollectionElement(t);
            if (element != null)
            {
                if (kind != JsonValueKind.Array) return existing;
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                    items.Add(ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null, depth + 1));
                return SerializationRules.Collection(t, element, items);
            }
            if (SerializationRules.IsSerializableClass(t))
            {
                if (kind != JsonValueKind.Object || depth > 10) return existing;
                object target = existing ?? SerializationRules.New(t);
                ReadFields(target, e, t, depth);
                return target;
            }
            return existing;
        }
    }
}
