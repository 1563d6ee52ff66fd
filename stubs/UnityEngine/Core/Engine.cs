// Stand-in for Unity's native player loop internals (Unity can't be had here): lifecycle calls, coroutines, invokes, destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The script messages a component type defines (found by reflection, private or public).
    internal sealed class Messages
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
        public bool Ticks => Start != null || Update != null || LateUpdate != null;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        public static Messages Of(Type type)
        {
            if (cache.TryGetValue(type, out var m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake"), OnEnable = Find(type, "OnEnable"), Start = Find(type, "Start"),
                Update = Find(type, "Update"), LateUpdate = Find(type, "LateUpdate"),
                OnDisable = Find(type, "OnDisable"), OnDestroy = Find(type, "OnDestroy"),
            };
            cache[type] = m;
            return m;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                var mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (mi != null) return mi;
            }
            return null;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> ticking = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> destroyLater = new List<KeyValuePair<Object, float>>();
        static int seq, eofPass;

        internal sealed class InvokeEntry { public MonoBehaviour mb; public string name; public float at; public bool dead; }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string at = "";
            var st = e.StackTrace;
            if (st != null) { var line = st.Split('\n')[0].Trim(); at = " (" + line + ")"; }
            Host.Log("error: " + e.GetType().Name + ": " + e.Message + at);
        }

        internal static List<Component> building;

        internal static void Build(Action build)
        {
            var woken = building = new List<Component>();
            try { build(); }
            finally { building = null; }
            foreach (var c in woken) if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Call(Component c, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, null);
                // Any message that returns an IEnumerator runs as a coroutine here; Unity does
                // this for Start, but not for Awake or Update.
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { LogException(e); }
        }

        // ---- component registration and activation ----
        internal static void Track(Component c)
        {
            c.seq = ++seq;
            c.msgs = Messages.Of(c.GetType());
            if (c.msgs.Ticks) { ticking.Add(c); startQueue.Add(c); }
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.m_enabled;
        internal static bool Live(Component c) => !c.destroyed && Enabled(c) && c.gameObject.activeInHierarchy;

        // Awake (once) then OnEnable, for a component whose object is active in the hierarchy.
        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            // While a scene is being built, every object exists before any Awake, as when Unity loads a scene file.
            if (building != null) { building.Add(c); return; }
            if (!c.awoken) { c.awoken = true; Call(c, c.msgs.Awake); }
            if (!c.destroyed && !c.enabledCalled && Enabled(c) && c.gameObject.activeInHierarchy)
            { c.enabledCalled = true; Call(c, c.msgs.OnEnable); }
        }

        internal static void Sleep(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Call(c, c.msgs.OnDisable); }
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        // Called when go has become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var t in go.transform.kids.ToArray())
                if (t.gameObject.selfActive && go.activeInHierarchy) Activate(t.gameObject);
        }

        // Called when go has become inactive in the hierarchy.
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) Sleep(c);
            foreach (var t in go.transform.kids.ToArray())
                if (t.gameObject.selfActive) Deactivate(t.gameObject);
        }

        // ---- destroy ----
        internal static void DestroyLater(Object o, float t) => destroyLater.Add(new KeyValuePair<Object, float>(o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var g in all) foreach (var c in g.comps.ToArray()) if (c.awoken && !c.destroyed) { c.enabledCalled = false; Call(c, c.msgs.OnDestroy); }
                foreach (var g in all)
                {
                    foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
                    g.destroyed = true;
                }
                var p = go.transform.par;
                if (!ReferenceEquals(p, null)) { p.kids.Remove(go.transform); go.transform.par = null; }
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Transform)
                Host.Log("error: Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c.enabledCalled) { c.enabledCalled = false; Call(c, c.msgs.OnDisable); }
                if (c.awoken) Call(c, c.msgs.OnDestroy);
                c.destroyed = true;
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> acc)
        {
            acc.Add(go);
            foreach (var t in go.transform.kids) Collect(t.gameObject, acc);
        }

        internal static void DestroyAll()
        {
            for (int round = 0; round < 4 && objects.Count > 0; round++)
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && ReferenceEquals(go.transform.par, null)) DestroyNow(go);
            foreach (var go in objects) go.destroyed = true;
            objects.Clear(); ticking.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); destroyLater.Clear();
        }

        // ---- frame phases ----
        internal static void StartPhase()
        {
            for (int round = 0; round < 8; round++)
            {
                bool any = false;
                foreach (var c in startQueue.ToArray())
                {
                    if (c.destroyed) { startQueue.Remove(c); continue; }
                    if (!c.awoken || !Live(c)) continue;
                    startQueue.Remove(c);
                    c.started = true; any = true;
                    Call(c, c.msgs.Start);
                }
                if (!any) break;
            }
        }

        internal static void UpdatePhase(bool late)
        {
            foreach (var c in ticking.ToArray())
            {
                var m = late ? c.msgs.LateUpdate : c.msgs.Update;
                if (m != null && c.started && Live(c)) Call(c, m);
            }
        }

        internal static void InvokePhase()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.dead || e.mb.destroyed) { e.dead = true; continue; }
                if (Time.time < e.at) continue;
                e.dead = true;
                var m = Messages.Find(e.mb.GetType(), e.name);
                if (m == null) Host.Log("error: Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
                else Call(e.mb, m);
            }
            invokes.RemoveAll(x => x.dead);
        }

        internal static void DestroyPhase()
        {
            foreach (var kv in destroyLater.ToArray())
                if (Time.time >= kv.Value) { destroyLater.Remove(kv); Object.Destroy(kv.Key); }
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            ticking.RemoveAll(c => c.destroyed);
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.comps.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Host.Log("error: Coroutine couldn't be started because the the game object '" + mb.gameObject.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(e);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                if (y is Coroutine other && other.done) continue;
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitEof = eofPass;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool eof)
        {
            object y = co.wait;
            if (y is WaitForEndOfFrame) return eof && eofPass > co.waitEof;
            if (eof) return false;
            if (y is Coroutine other) return other.done;
            if (Time.frameCount <= co.waitFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.until;
            if (y is AsyncOperation op) return op.isDone;
            return true;
        }

        internal static void CoroutinePhase(bool eof)
        {
            if (eof) eofPass++;
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, eof)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
