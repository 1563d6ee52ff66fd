// Stand-in for Unity's UnityEngine.Object (Unity can't be had here): null rule, Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed, destroyQueued;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
        public override int GetHashCode() => id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position, rotation);

        static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A plain Object that is neither a GameObject nor a Component is cloned here by a
                // shallow member copy, so its reference fields stay shared with the original.
                // Unity instead copies such an object through its serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.destroyed = copy.destroyQueued = false;
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            Transform st = srcGo.transform, rt = root.transform;
            if (parent != null)
            {
                rt.SetParentRaw(parent);
                if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            }
            else
            {
                rt.localPosition = pos ?? st.position;
                rt.localRotation = rot ?? st.rotation;
            }
            foreach (var kv in map) CopyFields(kv.Key, kv.Value, map);
            if (root.activeInHierarchy) Engine.Activate(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            go.tag = src.tag; go.layer = src.layer; go.selfActive = src.selfActive;
            map[src] = go;
            foreach (var c in src.comps)
            {
                if (c is Transform t)
                {
                    if (t is RectTransform) go.ReplaceTransform(typeof(RectTransform));
                    Transform nt = go.transform;
                    nt.lp = t.lp; nt.lr = t.lr; nt.ls = t.ls;
                    map[t] = nt;
                    continue;
                }
                var nc = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                map[c] = nc;
            }
            foreach (var child in src.transform.kids.ToArray())
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    list.Add(f);
            fieldCache[type] = list;
            return list;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is GameObject || src is Transform) { if (src is RectTransform sr) ((RectTransform)dst).CopyRect(sr); return; }
            var seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Every instance field declared below the engine base types is copied here, private
            // and non-serialized ones included. Unity's Instantiate copies only serialized fields
            // and leaves the rest at their initial values.
            foreach (var f in Fields(src.GetType()))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue; // events aren't serialized in Unity
                f.SetValue(dst, CopyValue(f.GetValue(src), map, seen));
            }
        }

        // Object refs remapped into the copy, arrays/lists copied, [Serializable] game classes deep-copied, the rest shared.
        static object CopyValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (seen.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                seen[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, seen), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                seen[v] = nl;
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, seen));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract)
            {
                object n;
                try { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); } catch { return v; }
                seen[v] = n;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, CopyValue(f.GetValue(v), map, seen));
                return n;
            }
            return v;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0) Engine.DestroyLater(obj, t);
            else if (!obj.destroyQueued) { obj.destroyQueued = true; Engine.destroyQueue.Add(obj); }
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.dontDestroy = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Engine.Find(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var o in Engine.Find(typeof(T))) l.Add((T)o);
            return l.ToArray();
        }
    }
}
