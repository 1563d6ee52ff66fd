// Stand-in for Unity's Camera, 2D colliders, Physics2D and LayerMask (Unity can't be had here): point tests only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Orthographic camera looking down -z: world = camPos.xy + (screen - (W/2,H/2)) * (2*orthographicSize/H).
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects.ToArray())
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.comps) if (c is Camera cam && !cam.destroyed && cam.m_enabled) return cam;
                return null;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// This stub always maps orthographically, whatever orthographic holds, while Unity uses a
        /// perspective projection when orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) * UnitsPerPixel, c.y + (s.y - Screen.height / 2f) * UnitsPerPixel, c.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal abstract bool ContainsLocal(Vector2 p);

        public bool OverlapPoint(Vector2 point)
        {
            if (destroyed || !m_enabled || !gameObject.activeInHierarchy) return false;
            if (transform.lossyScale.x == 0 || transform.lossyScale.y == 0) return false; // squashed to nothing: covers no point
            Vector3 l = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return ContainsLocal(new Vector2(l.x, l.y) - offset);
        }

        internal Bounds? SpriteBounds()
        {
            var sr = GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null) return sr.sprite.bounds;
            return null;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void OnAdded()
        {
            var sb = SpriteBounds();
            if (sb.HasValue) { size = sb.Value.size; offset = sb.Value.center; }
        }

        internal override bool ContainsLocal(Vector2 p) => Math.Abs(p.x) <= Math.Abs(size.x) / 2f && Math.Abs(p.y) <= Math.Abs(size.y) / 2f;
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        /// <summary>
        /// This stub takes the sprite's bounding rectangle as the polygon, while Unity traces the
        /// sprite's outline or physics shape into the collider's points.
        /// </summary>
        internal override void OnAdded()
        {
            var sb = SpriteBounds();
            if (!sb.HasValue) return;
            Vector3 lo = sb.Value.min, hi = sb.Value.max;
            points = new[] { new Vector2(lo.x, lo.y), new Vector2(hi.x, lo.y), new Vector2(hi.x, hi.y), new Vector2(lo.x, hi.y) };
        }

        internal override bool ContainsLocal(Vector2 p)
        {
            bool inside = false;
            var v = points;
            for (int i = 0, j = v.Length - 1; i < v.Length; j = i++)
                if ((v[i].y > p.y) != (v[j].y > p.y) && p.x < (v[j].x - v[i].x) * (p.y - v[i].y) / (v[j].y - v[i].y) + v[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };
    }

    public static class Physics2D
    {
        // Enabled colliders on active objects under the point, topmost first (highest sortingOrder, then last added).
        static List<Collider2D> At(Vector2 point, int layerMask)
        {
            var hits = new List<Collider2D>();
            foreach (var o in Engine.Find(typeof(Collider2D)))
            {
                var c = (Collider2D)o;
                if (c.m_enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)) hits.Add(c);
            }
            hits.Sort((a, b) =>
            {
                int d = Order(b).CompareTo(Order(a));
                return d != 0 ? d : b.seq.CompareTo(a.seq);
            });
            return hits;
        }
        static int Order(Collider2D c) { var sr = c.GetComponent<SpriteRenderer>(); return sr != null ? sr.sortingOrder : 0; }

        // Only the zero-direction form (a point test at origin) is modelled; a direction is ignored.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = At(origin, layerMask);
            // The distance argument is ignored as well, so every hit reports the origin as its
            // point and zero as its distance.
            return hits.Count == 0 ? default : new RaycastHit2D { collider = hits[0], point = origin, distance = 0 };
        }
    }
}
