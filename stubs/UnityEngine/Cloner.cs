// Stand-in for the Unity engine: what Object.Instantiate copies (Unity's serialization rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Transform parent)
        {
            // Only a GameObject or a Component can be copied here: any other Object fails this
            // cast, whereas Unity's Instantiate clones such objects too.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(src, map);
            foreach (KeyValuePair<object, object> p in map)
                if (p.Key is Component c) Copy(c, p.Value, map, c.GetType(), typeof(Object));
            root.mName = src.mName + "(Clone)";
            Transform t = root.mTransform;
            if (parent != null)
            {
                t.mParent = parent;
                parent.mChildren.Add(t);
            }
            else
            {
                t.localPosition = src.mTransform.position;
                t.localRotation = src.mTransform.rotation;
                root.mScene = true;
                Player.sRoots.Add(t);
            }
            Player.Activation(root, false);
            return (Object)map[original];
        }

        // The objects and components of the tree, without their field values.
        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.mName, (Transform)null) { mActive = src.mActive, tag = src.tag, layer = src.layer };
            map[src] = go;
            foreach (Component c in src.mComponents)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.mTransform.mChildren)
            {
                Transform ct = Build(child.mGameObject, map).mTransform;
                ct.mParent = go.mTransform;
                go.mTransform.mChildren.Add(ct);
            }
            return go;
        }

        // The stand-in's own types copy their whole state; the game's copy their public serializable fields.
        static void Copy(object src, object dst, Dictionary<object, object> map, Type type, Type stop)
        {
            for (Type t = type; t != stop && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool own = t.Assembly == typeof(Object).Assembly;
                    // A private field marked SerializeField is skipped here, while Unity's
                    // serializer copies it along with the public ones.
                    if (!own && (f.IsInitOnly || !f.IsPublic || !Serialized(f.FieldType))) continue;
                    f.SetValue(dst, Value(f.GetValue(src), map));
                }
        }

        static bool Serialized(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // An array or List whose elements are themselves arrays or Lists passes this check and
            // gets copied, whereas Unity's serializer does not handle such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly == typeof(Object).Assembly && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            // Listeners added at run time are not serialized: the copy gets a fresh event.
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(Value(e, map));
                return copy;
            }
            if (v.GetType().Assembly == typeof(object).Assembly) return v;
            object n = Activator.CreateInstance(v.GetType(), true);
            Copy(v, n, map, v.GetType(), typeof(object));
            return n;
        }
    }
}
