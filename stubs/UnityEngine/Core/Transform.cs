// Stand-in for Unity's Transform and RectTransform (Unity can't be had here): a TRS hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Transform parent { get => par; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (Object.IsNull(p)) p = null;
            if (ReferenceEquals(p, par)) return;
            for (var t = p; t != null; t = t.par) if (ReferenceEquals(t, this)) return; // can't parent under itself
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool before = go.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool after = go.activeInHierarchy;
            if (before != after) { if (after) Engine.Activate(go); else Engine.Deactivate(go); }
        }
        internal void SetParentRaw(Transform p)
        {
            if (!ReferenceEquals(par, null)) par.kids.Remove(this);
            par = p;
            if (!ReferenceEquals(p, null)) p.kids.Add(this);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                Transform found = null;
                foreach (var k in cur.kids) if (k.gameObject.name == part) { found = k; break; }
                if (found == null) return null;
                cur = found;
            }
            return cur;
        }
        public Transform FindChild(string n) => Find(n);

        // ---- TRS ----
        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => ReferenceEquals(par, null) ? lp : par.TransformPoint(lp);
            set => lp = ReferenceEquals(par, null) ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => ReferenceEquals(par, null) ? lr : par.rotation * lr;
            set => lr = ReferenceEquals(par, null) ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 lossyScale => ReferenceEquals(par, null) ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return ReferenceEquals(par, null) ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = ReferenceEquals(par, null) ? w : par.InverseTransformPoint(w);
            q = Quaternion.Inverse(lr) * (q - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        Vector2 m_sizeDelta = new Vector2(100, 100);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Here just the local x and y, ignoring anchors and the parent's rect, unlike Unity, which
        /// measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }
        public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
        public Vector2 anchorMax { get => m_anchorMax; set => m_anchorMax = value; }
        /// <summary>
        /// Built from sizeDelta and pivot only, unlike Unity, where anchors that are set apart add
        /// that share of the parent's size.
        /// </summary>
        public Rect rect => new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y);

        internal void CopyRect(RectTransform o) { m_sizeDelta = o.m_sizeDelta; m_pivot = o.m_pivot; m_anchorMin = o.m_anchorMin; m_anchorMax = o.m_anchorMax; }
    }
}
