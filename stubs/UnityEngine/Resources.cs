// Stand-in for Unity's Resources folder and scene loading. Resources are read from the output's
// Resources/ folder: text files give a TextAsset, view files (plain XML in place of prefabs) are
// built into cached prefab assets, and art that is present gives an object named after its file.
// A scene is the view Resources/Views/<name>.xml, whose <Scene> element holds the scene's roots.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The folder that stands for Unity's Resources folders.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string[] textExtensions = { ".xml", ".txt", ".json" };

        internal static void ClearCache() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset)) return asset;
            string file = FindFile(path);
            if (file == null) return null;
            bool text = textExtensions.Contains(Path.GetExtension(file));
            if (text && (type == typeof(GameObject) || type == typeof(Object)) && File.ReadAllText(file).TrimStart().StartsWith("<GameObject"))
                asset = ViewLoader.BuildPrefab(XElement.Load(file));
            else if (text && (type == typeof(TextAsset) || type == typeof(Object)))
                asset = new TextAsset { text = File.ReadAllText(file) };
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(GameObject) && type.GetConstructor(Type.EmptyTypes) != null)
                asset = (Object)Activator.CreateInstance(type);
            if (asset == null) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = asset;
            return asset;
        }

        private static string FindFile(string path)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).OrderBy(f => textExtensions.Contains(Path.GetExtension(f)) ? 0 : 1)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }
    }

    /// <summary>
    /// Builds views: &lt;GameObject name="" components="A B" active="false" Type.member="value"
    /// onClick="[path#]Type.Method[(argpath)]"&gt; with child GameObjects. A reference value is a path
    /// from the view's root ("." is the root; in a scene, paths start with a root's name),
    /// "@Prefabs/X" is a Resources asset, lists are ";"-separated.
    /// </summary>
    internal static class ViewLoader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject BuildPrefab(XElement element)
        {
            List<GameObject> roots = Build(new[] { element });
            return roots[0];
        }

        internal static List<GameObject> Build(IEnumerable<XElement> elements)
        {
            List<KeyValuePair<GameObject, XElement>> built = new List<KeyValuePair<GameObject, XElement>>();
            List<GameObject> roots = new List<GameObject>();
            Lifecycle.building++;
            try
            {
                foreach (XElement e in elements) roots.Add(Create(e, null, built));
            }
            finally { Lifecycle.building--; }
            Func<string, GameObject> resolve = path =>
            {
                if (path == ".") return roots[0];
                string[] parts = path.Split(new[] { '/' }, 2);
                if (roots.Count == 1 && roots[0].name != parts[0]) parts = new[] { ".", path };
                GameObject r = parts[0] == "." ? roots[0] : roots.FirstOrDefault(g => g.name == parts[0]);
                Transform t = r == null ? null : parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
                if (t == null) throw new InvalidDataException("view path not found: " + path);
                return t.gameObject;
            };
            foreach (KeyValuePair<GameObject, XElement> pair in built)
            {
                foreach (XAttribute a in pair.Value.Attributes())
                {
                    string n = a.Name.LocalName;
                    if (n == "onClick" || n == "onValueChanged") Bind(pair.Key, n, a.Value, resolve);
                    else if (n.Contains('.')) SetMember(pair.Key, n, a.Value, resolve);
                }
            }
            return roots;
        }

        private static GameObject Create(XElement e, Transform parent, List<KeyValuePair<GameObject, XElement>> built)
        {
            GameObject go = new GameObject((string)e.Attribute("name") ?? "GameObject");
            go.active = (string)e.Attribute("active") != "false";
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            foreach (string typeName in ((string)e.Attribute("components") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Type type = FindType(typeName);
                if (type == typeof(RectTransform) || type == typeof(Transform)) continue;
                go.AddComponent(type);
            }
            built.Add(new KeyValuePair<GameObject, XElement>(go, e));
            foreach (XElement child in e.Elements("GameObject")) Create(child, go.transform, built);
            return go;
        }

        internal static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            if (type == null) throw new InvalidDataException("unknown component type in view: " + name);
            return types[name] = type;
        }

        private static Component ComponentOf(GameObject go, string typeName)
        {
            Component c = go.GetComponent(FindType(typeName));
            if (c == null) throw new InvalidDataException(go.name + " has no " + typeName);
            return c;
        }

        private static void SetMember(GameObject go, string attribute, string value, Func<string, GameObject> resolve)
        {
            string[] parts = attribute.Split('.');
            Component c = ComponentOf(go, parts[0]);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(parts[1], flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType, resolve)); return; }
                PropertyInfo p = t.GetProperty(parts[1], flags | BindingFlags.DeclaredOnly);
                if (p != null) { p.SetValue(c, Convert(value, p.PropertyType, resolve)); return; }
            }
            throw new InvalidDataException(c.GetType().Name + " has no member " + parts[1]);
        }

        internal static object Convert(string value, Type type, Func<string, GameObject> resolve)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return value;
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] items = value.Length == 0 ? new string[0] : value.Split(';');
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    object v = Convert(items[i].Trim(), element, resolve);
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                float[] f = value.Split(',').Select(s => float.Parse(s, inv)).ToArray();
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value.StartsWith("@")) return Resources.Load(value.Substring(1), type == typeof(Object) ? typeof(GameObject) : type);
                if (type == typeof(Sprite) || type == typeof(Font) || type == typeof(AudioClip) || type == typeof(TextAsset))
                    return Resources.Load(value, type);
                GameObject go = resolve(value);
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                Component c = go.GetComponent(type);
                if (c == null) throw new InvalidDataException(value + " has no " + type.Name);
                return c;
            }
            return System.Convert.ChangeType(value, type, inv);
        }

        /// <summary>Binds "[path#]Type.Method[(argpath)]" calls, ";"-separated, as persistent listeners.</summary>
        private static void Bind(GameObject go, string eventName, string value, Func<string, GameObject> resolve)
        {
            Component owner = eventName == "onClick" ? (Component)go.GetComponent<UI.Button>() : go.GetComponent<UI.Toggle>();
            if (owner == null) throw new InvalidDataException(go.name + " has no " + (eventName == "onClick" ? "Button" : "Toggle"));
            Events.UnityEventBase evt = owner is UI.Button ? (Events.UnityEventBase)((UI.Button)owner).onClick : ((UI.Toggle)owner).onValueChanged;
            foreach (string call in value.Split(';'))
            {
                string spec = call.Trim();
                string targetPath = ".";
                int hash = spec.IndexOf('#');
                if (hash >= 0) { targetPath = spec.Substring(0, hash); spec = spec.Substring(hash + 1); }
                string argPath = null;
                int paren = spec.IndexOf('(');
                if (paren >= 0) { argPath = spec.Substring(paren + 1, spec.Length - paren - 2); spec = spec.Substring(0, paren); }
                string[] parts = spec.Split('.');
                Component target = ComponentOf(resolve(targetPath), parts[0]);
                MethodInfo method = Lifecycle.FindMethod(target.GetType(), parts[1]);
                if (method == null) throw new InvalidDataException(parts[0] + " has no method " + parts[1]);
                object arg = null;
                if (argPath != null) arg = Convert(argPath, method.GetParameters()[0].ParameterType, resolve);
                evt.AddPersistent(target, method, arg, argPath != null);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static string pending;

        /// <summary>
        /// At the end of the frame, destroys every root not kept by DontDestroyOnLoad and builds
        /// Resources/Views/&lt;name&gt;.xml.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Unity logs an error for a scene it can't load instead of throwing; this stub throws
            // ArgumentException to the caller.
            if (!File.Exists(Path.Combine(Resources.root, "Views", sceneName + ".xml")))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded");
            // The mode argument is ignored, so Additive also replaces every root not kept by
            // DontDestroyOnLoad, unlike Unity.
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            foreach (GameObject root in Host.roots.ToArray())
                if (!root.dontDestroy) Lifecycle.DestroyNow(root);
            string file = Path.Combine(Resources.root, "Views", sceneName + ".xml");
            List<GameObject> roots = ViewLoader.Build(XElement.Load(file).Elements("GameObject"));
            foreach (GameObject root in roots) Lifecycle.Place(root, null);
        }
    }
}
