/*
 * Builds one target value at a time (alpha, color, position, z rotation or scale) in a
 * GThreadParams and passes it to GTransitions.To, which takes the object's current value as the
 * start and animates toward the target in GTransitions.Update. The alpha helpers copy the
 * renderer's current RGB so that only alpha changes. Fade and ColorFade write their start color
 * onto the renderer first, because To reads its start value from there. ShowItem and HideItem
 * either set alpha at once and run the callback before returning, or start one Fade per renderer
 * with a shared guard so the callback fires once. Nothing animates unless GTransitions.Init has
 * run and GTransitions.Update is called every frame.
 */
using UnityEngine;

public static class GEffects
{
 
    // Transition controller
    public static bool CancelTransition(GameObject obj)
    {
        // Removes every pending transition on obj without applying its target or running onEnd,
        // and returns false if there were none.
        return GTransitions.CancelThread(obj);
    }

    public static bool CompleteTransition(GameObject obj)
    {
        // Only moves each transition's clock to its end; the target is applied and onEnd queued on
        // the next GTransitions.Update, not here.
        return GTransitions.CompleteThread(obj);
    }

    public static void PauseTransition(GameObject obj, bool pause)
    {
        // A paused transition keeps its clock frozen until it is resumed, including any remaining
        // delay.
        GTransitions.PauseThread(obj, pause);
    }

    // Fade
    public static void FadeIn(GameObject obj, float time, float delay = 0, 
                              Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();

        // The object must have a SpriteRenderer, since its color is read immediately.
        SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();
        param.color = rend.color;
        // Only alpha changes: a color of (1, 0.5, 0.5, 0.2) gives the target (1, 0.5, 0.5, 1).
        param.color.a = 1;

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    public static void FadeOut(GameObject obj, float time, float delay = 0,
                               Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();

        SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();
        param.color = rend.color;
        param.color.a = 0;

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    public static void Fade(GameObject obj, float time, float from, float to,
                            float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();

        SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();
        Color color = rend.color;
        // The start alpha is written to the renderer before To is called, because To takes
        // renderer.color as the start value; it also shows at once, even while a delay is running.
        color.a = from;
        rend.color = color;
        param.color = color;
        param.color.a = to;

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    public static void ColorFade(GameObject obj, float time, Color from, Color to, 
                                 float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();

        SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();
        // As in Fade, the start color must be on the renderer before To reads it.
        rend.color = from;
        param.color = to;

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

    // Move
    public static void Move(GameObject obj, float time, float dx, float dy, 
                            float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        // The offset is taken from the position at call time, so from (2, 3) with dx 1 and dy -1
        // the target is (3, 2); z is left unchanged.
        Vector2 start = obj.transform.position;

        GThreadParams param = new GThreadParams();
        param.position = new Vector2(start.x + dx, start.y + dy);

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.POSITION, onStart, onEnd);
    }

    public static void MoveTo(GameObject obj, float time, float x, float y, 
                              float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        // These are absolute world x and y; Update keeps the current z.
        param.position = new Vector2(x, y);

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.POSITION, onStart, onEnd);
    }

    // Rotate
    public static void Rotate(GameObject obj, float time, float angle, float delay = 0, 
                              Callback onStart = null, Callback onEnd = null)
    {
        Vector3 start = obj.transform.rotation.eulerAngles;

        GThreadParams param = new GThreadParams();
        // eulerAngles.z lies in [0, 360) and is interpolated linearly without wrapping, so from
        // 350 an angle of 20 targets 370 and turns forward 20 degrees.
        param.rotation = start.z + angle;

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.ROTATION, onStart, onEnd);
    }

    public static void RotateTo(GameObject obj, float time, float angle, float delay = 0, 
                                Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        // This is also interpolated without wrapping: from 350 to 10 the object turns back through
        // 340 degrees.
        param.rotation = angle;

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.ROTATION, onStart, onEnd);
    }

    // Scale
    public static void Scale(GameObject obj, float time, float sx, float sy, float delay = 0, 
                             Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams param = new GThreadParams();
        // This sets an absolute local scale, not a multiplier, and the z scale is kept.
        param.scale = new Vector2(sx, sy);

        GTransitions.To(obj, time, delay, param, TRANSITION_TYPE.SCALE, onStart, onEnd);
    }

    // Useful wrappers
    public static void ShowItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = false)
    {
        if (hierarchy)
        {
            // Use hierarchy - show all childs in object hierarchy with duration time.
            // Callback functions will be call only once.
            SpriteRenderer[] rends = obj.GetComponentsInChildren<SpriteRenderer>();

            // GetComponentsInChildren also returns obj's own renderer. A zero time sets alpha
            // synchronously and runs the callback before returning.
            if (time == 0)
            {
                foreach (SpriteRenderer rend in rends)
                {
                    Color color = rend.color;
                    color.a = 1;
                    rend.color = color;
                }

                if (callback != null) callback();
            }
            else
            {
                // Every delegate captures this one variable, so the first fade to end runs the
                // callback and later ones do nothing; if no renderer was found, the callback never
                // runs.
                bool called = false;
                foreach (SpriteRenderer rend in rends)
                {
                    Callback cb = delegate {
                        if (!called)
                        {
                            if (callback != null) callback();
                            called = true;
                        }
                    };

                    // Each renderer is first forced to alpha 0 and then faded to 1 with no delay.
                    GEffects.Fade(rend.gameObject, time, 0, 1, 0, null, cb);
                }
            }
        }
        else
        {
            // Don`t use hierarchy - show only parent object from hierarchy by duration time.
            SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();

            if (time == 0)
            {
                Color color = rend.color;
                color.a = 1;
                rend.color = color;

                if (callback != null) callback();
            }
            else
            {
                // rend.gameObject is obj itself; as in the hierarchy case, alpha restarts from 0.
                GEffects.Fade(rend.gameObject, time, 0, 1, 0, null, callback);
            }
        }
    }

    public static void HideItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = false)
    {
        if (hierarchy)
        {
            // Use hierarchy - hide all childs in object hierarchy with duration time.
            // Callback functions will be call only once.
            SpriteRenderer[] rends = obj.GetComponentsInChildren<SpriteRenderer>();

            if (time == 0)
            {
                foreach (SpriteRenderer rend in rends)
                {
                    Color color = rend.color;
                    color.a = 0;
                    rend.color = color;
                }

                if (callback != null) callback();
            }
            else
            {
                bool called = false;
                foreach (SpriteRenderer rend in rends)
                {
                    Callback cb = delegate {
                        if (!called)
                        {
                            if (callback != null) callback();
                            called = true;
                        }
                    };

                    // Each renderer is forced to alpha 1 and then faded to 0.
                    GEffects.Fade(rend.gameObject, time, 1, 0, 0, null, cb);
                }
            }
        }
        else
        {
            // Don`t use hierarchy - hide only parent object from hierarchy by duration time.
            SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();

            if (time == 0)
            {
                Color color = rend.color;
                color.a = 0;
                rend.color = color;

                if (callback != null) callback();
            }
            else
            {
                GEffects.Fade(rend.gameObject, time, 1, 0, 0, null, callback);
            }
        }
    }
}
