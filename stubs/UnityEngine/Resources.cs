// Stand-in for UnityEngine.Resources: loads from <Application.dataPath>/Resources. .bytes/.txt/.json give
// a TextAsset, .png/.jpg a Texture2D (or Sprite), .prefab a GameObject built from the stand-in's own
// plain JSON format, .mat a Material (the file holds its shader's name, then maybe its main texture's
// resource path on a second line). Assets are loaded once.
//
// Prefab format: { "name", "tag", "layer", "active", "rect" (RectTransform), "position", "euler", "scale"
// ({"x":..}), "components": [ { "type": "<class name>", "fields": { "<field or property>": value } } ],
// "children": [ ... ] }. A value {"ref": "<child path>"} points at an object of the prefab ("" is the root;
// a Component-typed member gets that object's component); {"asset": "<resource path>"} loads a resource.
// A UnityEvent member's value {"calls": [ {"ref": "<child path>", "type": "<class>", "method": "<name>"} ]}
// gives it persistent calls to that component's method.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Loads are cached by path plus type name. So one image loaded once as Texture2D and once as
    /// Object gives two separate textures, where Unity hands back the same asset both times.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".bytes", ".txt", ".json" }, imageExt = { ".png", ".jpg" };

        static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            if (cache.TryGetValue(key, out Object found) && found) return found;
            Object asset = null;
            string file(string[] exts) => exts.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
            bool wants(Type t) => type.IsAssignableFrom(t);
            string f;
            if (wants(typeof(GameObject)) && (f = file(new[] { ".prefab" })) != null) asset = LoadPrefab(f);
            // An untyped load of a path that is both level data and picture gives the data (SelectMenu.SelStoryLevel).
            else if (wants(typeof(TextAsset)) && (f = file(textExt)) != null)
                asset = new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
            else if ((wants(typeof(Texture2D)) || type == typeof(Sprite)) && (f = file(imageExt)) != null)
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(f));
                tex.name = Path.GetFileName(path);
                asset = tex;
                if (type == typeof(Sprite))
                {
                    // Any image gives a Sprite that covers the whole texture with its pivot at the
                    // centre. Unity gives one only for a texture imported as a sprite and takes
                    // the rect and pivot from its import settings.
                    asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    asset.name = tex.name;
                }
            }
            else if (wants(typeof(Material)) && (f = file(new[] { ".mat" })) != null)
            {
                string[] lines = File.ReadAllLines(f);
                var mat = new Material(Shader.Find(lines[0].Trim())) { name = Path.GetFileName(path) };
                if (lines.Length > 1) mat.mainTexture = Load<Texture2D>(lines[1].Trim());
                asset = mat;
            }
            if (asset != null) cache[key] = asset;
            return asset;
        }

        static GameObject LoadPrefab(string file)
        {
            var root = JObject.Parse(File.ReadAllText(file));
            var refs = new List<Action<GameObject>>();
            GameObject go = Build(root, refs);
            foreach (var fix in refs) fix(go);
            return go;
        }

        static GameObject Build(JObject node, List<Action<GameObject>> refs)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", true);
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["layer"] != null) go.layer = (int)node["layer"];
            if ((bool?)node["rect"] == true) go.ReplaceTransform(new RectTransform());
            if (node["position"] != null) go.transform.localPosition = node["position"].ToObject<Vector3>();
            if (node["euler"] != null) go.transform.localEulerAngles = node["euler"].ToObject<Vector3>();
            if (node["scale"] != null) go.transform.localScale = node["scale"].ToObject<Vector3>();
            if ((bool?)node["active"] == false) go.SetActive(false);
            foreach (JObject c in node["components"] ?? new JArray())
            {
                Type type = FindType((string)c["type"]);
                Component comp = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
                foreach (JProperty p in ((JObject)c["fields"] ?? new JObject()).Properties()) SetMember(comp, p.Name, p.Value, refs);
            }
            foreach (JObject child in node["children"] ?? new JArray())
            {
                GameObject cg = Build(child, refs);
                cg.transform.parentT = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a))
                    if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) return t;
            throw new InvalidOperationException("Prefab component type not found: " + name);
        }
        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static void SetMember(object target, string member, JToken value, List<Action<GameObject>> refs)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = null; PropertyInfo p = null;
            for (Type t = target.GetType(); t != null && f == null && p == null; t = t.BaseType)
            {
                f = t.GetField(member, all | BindingFlags.DeclaredOnly);
                if (f == null) p = t.GetProperty(member, all | BindingFlags.DeclaredOnly);
            }
            if (f == null && p == null) throw new InvalidOperationException("Prefab member not found: " + target.GetType().Name + "." + member);
            Type type = f != null ? f.FieldType : p.PropertyType;
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var evt = (UnityEventBase)(f != null ? f.GetValue(target) : p.GetValue(target));
                foreach (JObject call in value["calls"])
                    refs.Add(root => evt.persistentCalls.Add(((MonoBehaviour)Resolve(root, call, FindType((string)call["type"])), (string)call["method"])));
                return;
            }
            Action<object> set = v => { if (f != null) f.SetValue(target, v); else p.SetValue(target, v); };
            if (IsReference(value) || (value is JArray arr && arr.Any(IsReference)))
                refs.Add(root => set(Resolve(root, value, type)));
            else
                set(value.ToObject(type));
        }

        static bool IsReference(JToken v) { return v is JObject o && (o["ref"] != null || o["asset"] != null); }

        static object Resolve(GameObject root, JToken value, Type type)
        {
            if (value is JArray arr)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = arr.Select(v => Resolve(root, v, element)).ToList();
                if (type.IsArray)
                {
                    var a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (value["asset"] != null) return Load((string)value["asset"], type);
            string path = (string)value["ref"];
            Transform t = path == "" ? root.transform : root.transform.Find(path);
            if (t == null) throw new InvalidOperationException("Prefab reference not found: " + path);
            if (type == typeof(GameObject)) return t.gameObject;
            if (type == typeof(Transform)) return t;
            return t.gameObject.GetComponent(type);
        }
    }
}
