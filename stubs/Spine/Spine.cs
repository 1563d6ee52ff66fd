// Stand-in for the Spine runtime core (namespace Spine): the real runtime and its skeleton data can't be had here; animations are only names with lengths and timed events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public readonly List<(string name, float time)> events = new List<(string name, float time)>();
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; }
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
    }

    public class Event
    {
        public Event(EventData data) { Data = data; }
        public EventData Data { get; }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class TrackEntry
    {
        public event TrackEntryDelegate End;
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        /// <summary>
        /// Fixed at 1 here; the Spine runtime lets TrackEntry.TimeScale be set per entry.
        /// </summary>
        public float TimeScale { get; } = 1;
        public float TrackTime { get; set; }
        public float Delay { get; set; }
        internal TrackEntry next;
        internal float switchAt;   // TrackTime of the previous entry at which this one (as next) starts
        internal bool finished;     // non-looping entry that reached its end
        internal bool ended;        // replaced or cleared
        internal float wait;        // delay of an entry added to an empty track

        internal void OnEnd() => End?.Invoke(this);
    }

    public class AnimationState
    {
        public event TrackEntryEventDelegate Event;
        public float TimeScale { get; set; } = 1;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly Func<string, Animation> find;

        public AnimationState(Func<string, Animation> find) { this.find = find; }

        /// <summary>
        /// An unknown name gives a one-second animation with no events here; the Spine runtime's
        /// SetAnimation and AddAnimation throw an ArgumentException instead.
        /// </summary>
        Animation Find(string name) => find?.Invoke(name) ?? new Animation(name, 1f);

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = Find(animationName), Loop = loop };
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { Animation = Find(animationName), Loop = loop, Delay = delay };
            var last = GetCurrent(trackIndex);
            if (last == null) { entry.wait = delay; SetCurrent(trackIndex, entry); return entry; }
            while (last.next != null) last = last.next;
            last.next = entry;
            // Here any Delay counts from the current entry's end, or its current loop's end; the
            // runtime does that only for a Delay of zero or less and counts a positive Delay from
            // the previous entry's start.
            if (last == tracks[trackIndex]) entry.switchAt = EndOf(last) + delay;
            return entry;
        }

        // When the current entry's animation ends: the end of its current loop, or its end (or now if already past it).
        static float EndOf(TrackEntry e)
        {
            float d = e.Animation.Duration;
            if (d <= 0) return e.TrackTime;
            if (e.Loop) return d * (1 + (int)(e.TrackTime / d));
            return Math.Max(d, e.TrackTime);
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            var old = tracks[index];
            tracks[index] = entry;
            if (old != null) { old.next = null; FireEnd(old); }
            if (entry.next != null) entry.next.switchAt = EndOf(entry) + entry.next.Delay;
        }

        void FireEnd(TrackEntry e) { e.ended = true; e.OnEnd(); }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var cur = tracks[i];
                if (cur == null) continue;
                float d = delta * cur.TimeScale;
                if (cur.wait > 0) { float use = Math.Min(cur.wait, d); cur.wait -= use; d -= use; }
                Advance(cur, d);
                if (tracks[i] != cur) continue; // a handler changed the track
                var next = cur.next;
                if (next != null && cur.TrackTime >= next.switchAt) SetCurrent(i, next);
            }
        }

        void Advance(TrackEntry e, float d)
        {
            float dur = e.Animation.Duration;
            float t = e.TrackTime, end = t + d;
            e.TrackTime = end;
            if (e.finished || d < 0) return;
            if (dur <= 0) { e.finished = !e.Loop; return; }
            int k = (int)Math.Floor(t / dur);
            if (!e.Loop && k >= 1) { e.finished = true; return; }
            while (true)
            {
                float segStart = k * dur;
                if (end < segStart + dur) { FireEvents(e, t - segStart, end - segStart, false); return; }
                FireEvents(e, t - segStart, dur, true);
                if (e.ended) return;
                if (!e.Loop) { e.finished = true; return; }
                k++; t = k * dur;
            }
        }

        void FireEvents(TrackEntry e, float from, float to, bool inclusive)
        {
            foreach (var ev in e.Animation.events.ToArray())
            {
                if (ev.time >= from && (ev.time < to || inclusive && ev.time <= to))
                {
                    var evt = new Event(new EventData(ev.name));
                    Event?.Invoke(e, evt);
                    if (e.ended) return;
                }
            }
        }
    }

    public class Slot
    {
        public void SetColor(Color32 c) { }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        public Slot FindSlot(string slotName)
        {
            // An unknown name makes and keeps a new empty slot here; the runtime's FindSlot
            // returns null.
            if (!slots.TryGetValue(slotName, out var s)) slots[slotName] = s = new Slot();
            return s;
        }
        /// <summary>
        /// The name is ignored here; the runtime's SetSkin throws for a skin it can't find.
        /// </summary>
        public void SetSkin(string skinName) { }
    }
}
