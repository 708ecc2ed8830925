// Stand-in for the Unity engine: Resources.Load from a folder of prefab layouts (JSON), PNGs and JSON texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string mText;
        public TextAsset(string text) { mText = text; }
        public string text { get { return mText; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> sCache = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        // Stand-in only: the folder that holds the resources.
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // Unity returns the same asset for the same path.
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (Type t in new[] { typeof(GameObject), typeof(Texture2D), typeof(Sprite), typeof(TextAsset), typeof(PhysicsMaterial2D) })
            {
                if (!systemTypeInstance.IsAssignableFrom(t) || t == typeof(Sprite) && systemTypeInstance != t) continue;
                if (sCache.TryGetValue((path, t), out Object o)) return o;
                // Only a .json file loads as a TextAsset in this stub, whereas Unity also loads
                // text assets from other extensions such as .txt and .bytes.
                string file = Path.Join(Root, path + (t == typeof(GameObject) ? ".prefab" : t == typeof(TextAsset) ? ".json" : t == typeof(PhysicsMaterial2D) ? ".physicsMaterial2D" : ".png"));
                if (!File.Exists(file)) continue;
                string name = Path.GetFileName(path);
                if (t == typeof(GameObject)) o = Build(JsonMapper.ToObject(File.ReadAllText(file)), null);
                else if (t == typeof(Texture2D)) { Texture2D tex = new Texture2D(1, 1); tex.LoadImage(File.ReadAllBytes(file)); o = tex; }
                else if (t == typeof(Sprite)) { Texture2D tex = Load<Texture2D>(path); o = new Sprite { mRect = new Rect(0f, 0f, tex.width, tex.height) }; }
                else if (t == typeof(TextAsset)) o = new TextAsset(File.ReadAllText(file));
                else
                {
                    JsonData j = JsonMapper.ToObject(File.ReadAllText(file));
                    o = new PhysicsMaterial2D();
                    foreach (string key in j.Keys) Set(o, key, j[key]);
                }
                o.mName = name;
                return sCache[(path, t)] = o;
            }
            return null;
        }

        #region prefab layouts
        // A template object outside the scene: never active in the hierarchy, so no Awake.
        static GameObject Build(JsonData d, Transform parent)
        {
            GameObject go = new GameObject((string)d["name"], new Transform());
            if (parent != null)
            {
                go.mTransform.mParent = parent;
                parent.mChildren.Add(go.mTransform);
            }
            if (Has(d, "active")) go.mActive = (bool)d["active"];
            if (Has(d, "layer")) go.layer = (int)d["layer"];
            // Children first, so that a component member can name an object below its own.
            if (Has(d, "children"))
                foreach (JsonData c in d["children"]) Build(c, go.mTransform);
            if (Has(d, "components"))
                foreach (JsonData c in d["components"])
                {
                    Component comp = go.AddComponent(ComponentType(c.IsString ? (string)c : (string)c["type"]));
                    if (c.IsObject)
                        foreach (string key in c.Keys)
                            if (key == "clips" && comp is Animator a) a.runtimeAnimatorController = RuntimeAnimatorController.Parse(go.mName, (string)c[key]);
                            else if (key != "type") Set(comp, key, c[key]);
                }
            return go;
        }

        static bool Has(JsonData d, string key) { return ((System.Collections.IDictionary)d).Contains(key); }

        static Type ComponentType(string name)
        {
            if (sTypes.TryGetValue(name, out Type found)) return found;
            for (int pass = 0; pass < 2 && found == null; pass++)
            {
                if (pass == 1)
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        foreach (AssemblyName r in a.GetReferencedAssemblies())
                            try { Assembly.Load(r); } catch (Exception) { }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && found == null) found = t;
                }
            }
            if (found == null) throw new ArgumentException("Unknown component type in prefab layout: " + name);
            return sTypes[name] = found;
        }

        static void Set(object comp, string key, JsonData value)
        {
            PropertyInfo p = comp.GetType().GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
            FieldInfo f = comp.GetType().GetField(key, BindingFlags.Instance | BindingFlags.Public);
            Type t = p != null && p.CanWrite ? p.PropertyType : f != null ? f.FieldType : throw new ArgumentException("No member " + key + " on " + comp.GetType().Name + " in prefab layout");
            // A component member holds the path of an object below the component's own: "Content".
            object v = typeof(Component).IsAssignableFrom(t) ? ((Component)comp).transform.Find((string)value).gameObject.GetComponent(t) : Value(value, t);
            if (p != null && p.CanWrite) p.SetValue(comp, v);
            else f.SetValue(comp, v);
        }

        static object Value(JsonData v, Type t)
        {
            object raw = v.IsBoolean ? (bool)v : v.IsString ? (string)v : v.IsDouble ? (double)v : v.IsLong ? (long)v : (object)(int)v;
            if (t.IsEnum) return Enum.Parse(t, (string)raw);
            if (typeof(Object).IsAssignableFrom(t)) return Load((string)raw, t);
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                float[] f = Array.ConvertAll(((string)raw).Split('|'), s => float.Parse(s, CultureInfo.InvariantCulture));
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            return Convert.ChangeType(raw, t, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
