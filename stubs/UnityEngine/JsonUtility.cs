// Stand-in for UnityEngine.JsonUtility: writes and reads the fields Unity serializes (public or
// [SerializeField], non-static, not [NonSerialized] or readonly, of serializable types); no
// properties, no dictionaries. Null strings/lists/nested classes are written as ""/[]/{defaults},
// as Unity does; UnityEngine.Object references as {"instanceID":n} (read back as null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            using var doc = Parse(json);
            object o = SerializedFields.New(type);
            ReadInto(o, doc.RootElement, 0);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using var doc = Parse(json);
            ReadInto(objectToOverwrite, doc.RootElement, 0);
        }
        // Unity reports text that isn't JSON as an ArgumentException ("JSON parse error").
        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException ex) { throw new ArgumentException("JSON parse error: " + ex.Message, ex); }
        }

        // ---------------------------------------------------------------- writing
        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (obj != null && depth < 10)
                foreach (var f in SerializedFields.Of(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { WriteFloat(w, (float)v); return; }
            if (t == typeof(double)) { w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", Object.IsNull((Object)v) ? 0 : ((Object)v).GetInstanceID());
                w.WriteEndObject();
                return;
            }
            // Nested lists and arrays are written and read here too; Unity's serializer skips
            // fields of those types.
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, e, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null && t.IsClass) v = depth < 10 ? SerializedFields.New(t) : null;
            WriteObject(w, v, depth + 1);
        }

        static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) { w.WriteRawValue("0"); return; }
            w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture));
        }

        // ---------------------------------------------------------------- reading
        static void ReadInto(object obj, JsonElement e, int depth)
        {
            if (e.ValueKind != JsonValueKind.Object || depth > 10) return;
            foreach (var f in SerializedFields.Of(obj.GetType()))
            {
                if (!e.TryGetProperty(f.Name, out var p)) continue;
                try { f.SetValue(obj, ReadValue(p, f.FieldType, f.GetValue(obj), depth)); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is OverflowException) { }
            }
        }

        static object ReadValue(JsonElement p, Type t, object current, int depth)
        {
            if (t == typeof(string)) return p.ValueKind == JsonValueKind.String ? p.GetString() : p.ValueKind == JsonValueKind.Null ? "" : p.GetRawText();
            if (t == typeof(bool)) return p.ValueKind == JsonValueKind.True || (p.ValueKind == JsonValueKind.Number && p.GetDouble() != 0);
            if (t.IsEnum) return Enum.ToObject(t, p.ValueKind == JsonValueKind.Number ? (long)p.GetDouble() : 0L);
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = p.ValueKind == JsonValueKind.Number ? p.GetDouble()
                    : p.ValueKind == JsonValueKind.String && double.TryParse(p.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 0;
                if (t == typeof(char)) return (char)d;
                return Convert.ChangeType(t == typeof(float) || t == typeof(double) || t == typeof(decimal) ? d : Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return current;   // references cannot be restored
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                if (p.ValueKind == JsonValueKind.Array)
                    foreach (var x in p.EnumerateArray()) items.Add(ReadValue(x, et, null, depth + 1));
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            object o = current ?? SerializedFields.New(t);
            if (o != null) ReadInto(o, p, depth + 1);
            return o;
        }
    }
}
