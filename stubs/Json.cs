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
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options))
                WriteObject(writer, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                object result = SerializationRules.New(typeof(T));
                if (doc.RootElement.ValueKind == JsonValueKind.Object) ReadFields(result, doc.RootElement, typeof(T), 0);
                return (T)result;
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
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            // Every primitive but float goes through Convert.ToInt64, so a bool is written as 1 or
            // 0 and a double is rounded to a whole number, whereas Unity writes true or false and
            // keeps the fraction.
            if (t.IsEnum || t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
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
            if (t.IsEnum) return kind == JsonValueKind.Number && e.TryGetInt64(out long ev) ? Enum.ToObject(t, ev) : existing;
            if (t.IsPrimitive)
            {
                // JSON true and false are not numbers, so a bool field keeps its existing value
                // here, whereas Unity reads them into the field.
                if (kind != JsonValueKind.Number) return existing;
                double d = e.GetDouble();
                if (t == typeof(float)) return (float)d;
                return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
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
