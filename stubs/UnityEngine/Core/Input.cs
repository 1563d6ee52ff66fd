// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode (Unity can't be had here); fed by Host.Touch/Host.Key.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>
    /// Only Escape is defined here, with Unity's value of 27, while Unity's KeyCode names every key
    /// and mouse button.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Queue<KeyValuePair<Vector2, TouchPhase>> touchQueue = new Queue<KeyValuePair<Vector2, TouchPhase>>();
        static readonly List<KeyCode> keyQueue = new List<KeyCode>();
        static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        static bool touching, fingerDown;
        static Touch current;
        static Vector3 mouse;

        /// <summary>
        /// At most one touch is ever reported in this stub, unlike Unity, which reports one touch
        /// per finger on the screen.
        /// </summary>
        public static int touchCount => touching ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0) throw new System.ArgumentException("Index out of bounds.");
            return current;
        }
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && touching && current.phase == TouchPhase.Began;
        public static bool GetKeyDown(KeyCode key) => keysNow.Contains(key);

        internal static void Queue(Vector2 pos, TouchPhase phase) => touchQueue.Enqueue(new KeyValuePair<Vector2, TouchPhase>(pos, phase));
        internal static void QueueKey(KeyCode key) => keyQueue.Add(key);

        // At a frame's start: one queued touch event per frame; a held finger reports Stationary in between.
        internal static void Apply()
        {
            keysNow.Clear(); keysNow.UnionWith(keyQueue); keyQueue.Clear();

            if (touchQueue.Count > 0)
            {
                var e = touchQueue.Dequeue();
                Vector2 last = e.Value == TouchPhase.Began || !touching && !fingerDown ? e.Key : current.position;
                current = new Touch { position = e.Key, deltaPosition = e.Key - last, phase = e.Value };
                touching = true;
                fingerDown = e.Value != TouchPhase.Ended && e.Value != TouchPhase.Canceled;
                mouse = new Vector3(e.Key.x, e.Key.y, 0);
            }
            else if (fingerDown)
            {
                var t = current; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
                current = t; touching = true;
            }
            else touching = false;
        }

        internal static void Reset()
        {
            touchQueue.Clear(); keyQueue.Clear(); keysNow.Clear();
            touching = fingerDown = false; current = default; mouse = Vector3.zero;
        }
    }
}
