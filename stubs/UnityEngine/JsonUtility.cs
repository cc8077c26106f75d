// Stand-in for UnityEngine.JsonUtility: Unity's JSON form of serializable objects, built and read with
// Newtonsoft.Json. Only fields are serialized, never properties: public instance fields and private ones
// marked [SerializeField] (not static, const, readonly or [NonSerialized]), base class fields first, in
// declaration order. Field types: primitives, enums (as numbers), strings, [Serializable] classes and
// structs, the engine's structs (Vector2/3/4, Quaternion, Color... as their fields, {"x":..} / {"r":..}),
// arrays and List<T> of these. Other field types (dictionaries, engine objects...) are left out.
// ToJson writes a null string as "", a null list or array as [] and a null serializable class as an
// object of default values (nesting stops at depth 10, like Unity's limit).
// FromJsonOverwrite changes only the fields present in the JSON; an object present in the JSON is laid
// over the field's current object (a new one when the field is null), lists and arrays are rebuilt.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return WriteObject(obj, obj.GetType(), 0).ToString(Formatting.None);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            if (!(Parse(json) is JObject root)) throw new ArgumentException("JSON must represent an object type.");
            ReadInto(objectToOverwrite, root, 0);
        }

        // ---- which fields and types take part ----

        static FieldInfo[] SerializedFields(Type type)
        {
            return fieldCache.GetOrAdd(type, t =>
            {
                var chain = new List<Type>();
                for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                {
                    // The engine's own classes (MonoBehaviour and its bases) add nothing of the script's.
                    if (c.IsClass && c.Namespace == "UnityEngine") break;
                    chain.Insert(0, c);
                }
                var fields = new List<FieldInfo>();
                foreach (Type c in chain)
                    foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
#pragma warning disable SYSLIB0050 // [NonSerialized] / [Serializable] are exactly what Unity reads
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
#pragma warning restore SYSLIB0050
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!IsSerializableType(f.FieldType)) continue;
                        fields.Add(f);
                    }
                return fields.ToArray();
            });
        }

        static bool IsSerializableType(Type t)
        {
            if (IsSimple(t)) return true;
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSerializableType(element);
            return IsComposite(t);
        }

        static bool IsSimple(Type t)
        {
            return (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) || t.IsEnum || t == typeof(string);
        }

        // Element type of a one-dimensional array or a List<T>, else null.
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // A type written as a JSON object of its fields: the engine's structs, or a [Serializable] class or
        // struct of the game's own.
        static bool IsComposite(Type t)
        {
            if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Namespace == "UnityEngine") return true;
            if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || t.IsArray || t.IsPointer) return false;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.", StringComparison.Ordinal))) return false;
            if (typeof(Object).IsAssignableFrom(t)) return false;
#pragma warning disable SYSLIB0050
            return (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
        }

        static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // ---- writing ----

        // Fields of the declared type, as Unity does (a subclass's own fields are not written).
        static JObject WriteObject(object obj, Type type, int depth)
        {
            var result = new JObject();
            foreach (FieldInfo f in SerializedFields(type))
            {
                JToken value = WriteValue(f.GetValue(obj), f.FieldType, depth + 1);
                if (value != null) result.Add(f.Name, value);
            }
            return result;
        }

        // Null when the value is left out (a class nested deeper than Unity goes).
        static JToken WriteValue(object value, Type t, int depth)
        {
            if (t == typeof(string)) return new JValue((string)value ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (t == typeof(char)) return new JValue((long)(char)value);
            if (t.IsPrimitive) return new JValue(value);
            Type element = ElementType(t);
            if (element != null)
            {
                var array = new JArray();
                if (value == null) return array;
                if (!element.IsValueType && element != typeof(string) && depth > MaxDepth) return array;
                foreach (object item in (IEnumerable)value)
                {
                    JToken token = WriteValue(item, element, depth);
                    if (token != null) array.Add(token);
                }
                return array;
            }
            if (!t.IsValueType && depth > MaxDepth) return null;
            return WriteObject(value ?? NewInstance(t), t, depth);
        }

        // ---- reading ----

        static JToken Parse(string json)
        {
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json.TrimStart('\uFEFF'))))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    JToken root = JToken.ReadFrom(reader);
                    while (reader.Read())
                        if (reader.TokenType != JsonToken.Comment)
                            throw new JsonReaderException("The document root must not be followed by other values.");
                    return root;
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static void ReadInto(object target, JObject json, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (!json.TryGetValue(f.Name, out JToken token)) continue;
                if (TryRead(token, f.FieldType, f.GetValue(target), depth + 1, out object value))
                    f.SetValue(target, value);
            }
        }

        // False when the token cannot stand for the type; the field then keeps its value.
        static bool TryRead(JToken token, Type t, object current, int depth, out object value)
        {
            value = null;
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined) return false;
            if (IsSimple(t))
            {
                if (!(token is JValue jv) || jv.Value == null) return false;
                try
                {
                    if (t == typeof(string)) value = Convert.ToString(jv.Value, CultureInfo.InvariantCulture);
                    else if (t.IsEnum) value = Enum.ToObject(t, Convert.ToInt64(jv.Value, CultureInfo.InvariantCulture));
                    else if (t == typeof(char)) value = jv.Value is string s && s.Length == 1 ? s[0] : (char)Convert.ToUInt16(jv.Value, CultureInfo.InvariantCulture);
                    else value = Convert.ChangeType(jv.Value, t, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    return false;
                }
            }
            Type element = ElementType(t);
            if (element != null)
            {
                if (!(token is JArray items)) return false;
                IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = TryRead(items[i], element, null, depth, out object read) ? read : DefaultElement(element);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                value = list;
                return true;
            }
            if (!(token is JObject obj) || (!t.IsValueType && depth > MaxDepth)) return false;
            object target = current ?? NewInstance(t); // a struct arrives boxed: filled in the box
            ReadInto(target, obj, depth);
            value = target;
            return true;
        }

        static object DefaultElement(Type t)
        {
            if (t == typeof(string)) return "";
            return NewInstance(t);
        }
    }
}
