// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (Unity can't be had here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, dontDestroy;
        Transform tr;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            Engine.Track(tr);
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (ReferenceEquals(tr.par, null) || tr.par.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            bool before = activeInHierarchy;
            selfActive = value;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) Engine.Activate(this); else Engine.Deactivate(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && !rt.IsAbstract && GetComponent(rt) == null) AddComponent(rt);
            var c = AddRaw(type);
            c.OnAdded();
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            Engine.Track(c);
            return c;
        }

        // AddComponent<RectTransform>() replaces the plain Transform, as Unity does.
        internal Transform ReplaceTransform(Type type)
        {
            if (tr.GetType() == type) return tr;
            var old = tr;
            var n = (Transform)Activator.CreateInstance(type, true);
            n.go = this;
            Engine.Track(n);
            n.awoken = old.awoken;
            n.lp = old.lp; n.lr = old.lr; n.ls = old.ls; n.par = old.par;
            n.kids.AddRange(old.kids);
            foreach (var k in n.kids) k.par = n;
            if (!ReferenceEquals(old.par, null)) old.par.kids[old.par.kids.IndexOf(old)] = n;
            comps[comps.IndexOf(old)] = n;
            old.destroyed = true;
            tr = n;
            return n;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in comps) if (c is T t && !c.destroyed) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Gather(this, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Gather(this, includeInactive, l, false);
            return l.ToArray();
        }
        static bool Gather<T>(GameObject g, bool inactive, List<T> l, bool first)
        {
            if (!inactive && !g.activeInHierarchy) return false;
            foreach (var c in g.comps) if (c is T t && !c.destroyed) { l.Add(t); if (first) return true; }
            foreach (var k in g.tr.kids) if (Gather(k.gameObject, inactive, l, first) && first) return true;
            return false;
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in Engine.objects.ToArray())
                    if (!go.destroyed && go.name == parts[0] && ReferenceEquals(go.tr.par, null))
                    {
                        var t = go.tr.Find(parts[1]);
                        if (!ReferenceEquals(t, null) && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal Messages msgs;
        internal bool awoken, enabledCalled, started;
        internal int seq;

        internal virtual void OnAdded() { }

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (destroyed || !awoken || !go.activeInHierarchy) return;
                if (value && !enabledCalled) { enabledCalled = true; Engine.Call(this, msgs.OnEnable); }
                else if (!value && enabledCalled) { enabledCalled = false; Engine.Call(this, msgs.OnDisable); }
            }
        }
        public bool isActiveAndEnabled => m_enabled && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.InvokeEntry { mb = this, name = methodName, at = Time.time + time });

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }
}
