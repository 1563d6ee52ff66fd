/*
 * Keeps a static list of GThread records, each moving one property of one GameObject from a start
 * value taken in To to a target over duration seconds, after delay seconds. Init must run before
 * any other call, because the lists are only created there. Update, called once per frame, makes
 * three passes. It first advances and applies every unpaused record, then removes finished ones
 * while queuing their onEnd, and only then runs the queued callbacks. This lets a callback start
 * or cancel transitions without disturbing a loop over the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one value per transition type; only the field that matches the record's type is read.
/// </summary>
public class GThreadParams
{
    public Vector2 position;
    public Vector2 scale;
    public float   rotation;
    public Color   color;
}

public class GThread
{
    public GameObject        obj;
    public Transform         transform;
    public SpriteRenderer    renderer;

    public GThreadParams     from;
    public GThreadParams     to;

    public int               id;
    public float             duration;
    public float             delay;
    /// <summary>
    /// Seconds elapsed since To, delay included; the record is active from delay to delay +
    /// duration.
    /// </summary>
    public float             time;
    public bool              pause;

    public TRANSITION_TYPE   type;

    public Callback          onStart;
    public Callback          onEnd;
}

public static class GTransitions
{
    private static List<GThread>  threads;
    /// <summary>
    /// Holds the onEnd callbacks of records removed this frame; they run after the removal pass.
    /// </summary>
    private static List<Callback> callbacks;
    /// <summary>
    /// Last id handed out; Init and Release reset it to 0, so the first id after either is 1.
    /// </summary>
    private static int            id;

    public static void Init()
    {
        threads = new List<GThread>();
        callbacks = new List<Callback>();
        id = 0;
    }

    public static void Release()
    {
        threads.Clear();
        callbacks.Clear();
        id = 0;
    }

    /// <summary>
    /// Destroys all threads with obj.
    /// </summary>
    public static bool CancelThread(GameObject obj)
    {
        bool found = false;
        // The loop runs backwards so that RemoveAt does not skip the next record.
        for (int i = threads.Count - 1; i >= 0; i--)
        {
            GThread pair = threads[i];
            if (pair.obj == obj)
            {
                threads.RemoveAt(i);
                found = true;
            }
        }
        return found;
    }

    /// <summary>
    /// Completes all threads with obj and call their onEnd callbacks.
    /// </summary>
    public static bool CompleteThread(GameObject obj)
    {
        bool found = false;
        for (int i = threads.Count - 1; i >= 0; i--)
        {
            GThread pair = threads[i];
            if (pair.obj == obj)
            {
                // Setting the clock to the end lets the next Update apply the target, run onStart
                // if it has not run yet, and queue onEnd; unpausing keeps Update from skipping the
                // record.
                pair.time = pair.duration + pair.delay;
                pair.pause = false;
                found     = true;
            }
        }
        return found;
    }

    /// <summary>
    /// Pause/Resume all threads with obj.
    /// </summary>
    public static void PauseThread(GameObject obj, bool pause)
    {
        for (int i = threads.Count - 1; i >= 0; i--)
        {
            GThread pair = threads[i];
            if (pair.obj == obj)
            {
                pair.pause = pause;
            }
        }
    }

    public static bool Cancel(int id)
    {
        bool found = false;
        for (int i = threads.Count - 1; i >= 0; i--)
        {
            GThread thread = threads[i];
            if (thread.id == id)
            {
                threads.RemoveAt(i);
                found = true;
            }
        }
        return found;
    }

    public static void To(GameObject obj, float duration, float delay, GThreadParams transform, 
                          TRANSITION_TYPE type, Callback onStart, Callback onEnd)
    {
        id++;
        GThread pair = new GThread();

        pair.obj       = obj;
        pair.transform = obj.transform;
        // This is null when there is no SpriteRenderer; only COLOR records read it.
        pair.renderer  = obj.GetComponent<SpriteRenderer>();
        pair.id        = id;
        pair.time      = 0;
        pair.duration  = duration;
        pair.delay     = delay;
        pair.type      = type;
        pair.onStart   = onStart;
        pair.onEnd     = onEnd;
        pair.to        = transform;
        pair.pause     = false;
        pair.from      = new GThreadParams();

        // The start is taken now, not when the delay ends, so changes made to the property during
        // the delay are overwritten on the first interpolated frame.
        if (type == TRANSITION_TYPE.POSITION)
        {
            // Converting to Vector2 drops z; Update restores it from the transform.
            pair.from.position = pair.transform.position;
        }
        else if (type == TRANSITION_TYPE.ROTATION)
        {
            pair.from.rotation = pair.transform.rotation.eulerAngles.z;
        }
        else if (type == TRANSITION_TYPE.SCALE)
        {
            pair.from.scale = pair.transform.localScale;
        }
        else if (type == TRANSITION_TYPE.COLOR)
        {
            pair.from.color = pair.renderer.color;
        }

        threads.Add(pair);
    }

    public static void Update()
    {
        // Check for complete threads
        for (int i = threads.Count - 1; i >= 0; i--)
        {
            // A paused record is skipped entirely, including the destroyed-object check below.
            GThread pair = threads[i];

            // Check for pause
            if (pair.pause) continue;

            // Unity's == reports true for a destroyed object, so its records are dropped here
            // without onEnd; removing index i is safe because the loop moves downward.
            if (pair.obj == null)
            {
                Debug.Log("WARNING: Transition object with id '" + pair.id + "' doesn`t exist!");
                GTransitions.Cancel(pair.id);
                continue;
            }

            // Apply transition
            pair.time += Time.deltaTime;

            // The test is strictly greater, so nothing applies until some time has passed, even
            // with zero delay.
            if (pair.time > pair.delay)
            {
                if (pair.onStart != null)
                {
                    pair.onStart();
                    // onStart is cleared so that it runs only once, on the first frame past the
                    // delay.
                    pair.onStart = null;
                }

                GThreadParams param = new GThreadParams();

                // Get transform
                if (pair.time >= pair.duration + pair.delay)
                {
                    param = pair.to;
                }
                else
                {
                    if (pair.type == TRANSITION_TYPE.POSITION)
                    {
                        // This is the fraction of the active phase: with delay 1, duration 2 and
                        // time 2, (2 - 1) / 2 = 0.5, which is halfway.
                        param.position = Vector2.Lerp(pair.from.position, pair.to.position, (pair.time - pair.delay)/pair.duration);
                    }

                    if (pair.type == TRANSITION_TYPE.ROTATION)
                    {
                        param.rotation = Mathf.Lerp(pair.from.rotation, pair.to.rotation, (pair.time - pair.delay)/pair.duration);
                    }

                    if (pair.type == TRANSITION_TYPE.SCALE)
                    {
                        param.scale = Vector2.Lerp(pair.from.scale, pair.to.scale, (pair.time - pair.delay)/pair.duration);
                    }

                    if (pair.type == TRANSITION_TYPE.COLOR)
                    {
                        param.color = Color.Lerp(pair.from.color, pair.to.color, (pair.time - pair.delay)/pair.duration);
                    }
                }

                // Set transform
                if (pair.type == TRANSITION_TYPE.POSITION)
                {
                    pair.transform.position = new Vector3(param.position.x, param.position.y, pair.transform.position.z);
                }
                if (pair.type == TRANSITION_TYPE.ROTATION)
                {
                    // Sets a pure z rotation; any x or y rotation is replaced by 0.
                    pair.transform.rotation = Quaternion.Euler(new Vector3(0, 0, param.rotation));
                }
                if (pair.type == TRANSITION_TYPE.SCALE)
                {
                    pair.transform.localScale = new Vector3(param.scale.x, param.scale.y, pair.transform.localScale.z);
                }
                if (pair.type == TRANSITION_TYPE.COLOR)
                {
                    pair.renderer.color = param.color;
                }
            }
        }

        // Destroy complete tweens
        for (int i = threads.Count - 1; i >= 0; i--)
        {
            GThread pair = threads[i];

            // This is the same end test as above, so a record finishing this frame has already
            // received its exact target in the first pass.
            if (pair.time >= pair.duration + pair.delay)
            {
                if (pair.onEnd != null)
                {
                    callbacks.Add(pair.onEnd);
                }

                threads.RemoveAt(i);
            }
        }

        // Call item callbacks
        for (int i = callbacks.Count - 1; i >= 0; i--)
        {
            // Records were queued from the end of the list backwards, so running the queue
            // backwards calls onEnd in the order the records were added: A and B finishing
            // together queue [B, A] and run A, then B.
            Callback cb = callbacks[i];
                
            if (cb != null)
            {
                cb();
            }
        }
        callbacks.Clear();
    }
}
