// Stand-in for the EasyTouch asset (can't be had here): raises touch start/down/up for the first finger from the Unity stand-in's Host.InputFrame.
using UnityEngine;

public class Gesture
{
    public Vector2 position;
    public Vector2 deltaPosition;
    public GameObject pickedObject;

    public Vector3 GetTouchToWorldPoint(float z)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }
}

public class EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);

    static TouchStartHandler touchStart;
    static TouchDownHandler touchDown;
    static TouchUpHandler touchUp;
    static bool down;
    static Vector2 lastPos;

    public static event TouchStartHandler On_TouchStart { add { Hook(); touchStart += value; } remove { touchStart -= value; } }
    public static event TouchDownHandler On_TouchDown { add { Hook(); touchDown += value; } remove { touchDown -= value; } }
    public static event TouchUpHandler On_TouchUp { add { Hook(); touchUp += value; } remove { touchUp -= value; } }

    static void Hook()
    {
        // re-hooking on every add keeps exactly one subscription even if the host's event was cleared
        Host.InputFrame -= OnInputFrame;
        Host.InputFrame += OnInputFrame;
    }

    static void OnInputFrame()
    {
        // The stand-in's mouse only follows the touch, so the first touch tells all.
        int phase = 0; // 0 none, 1 began, 2 held, 3 ended
        Vector2 pos = Vector2.zero;
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            pos = t.position;
            phase = t.phase == TouchPhase.Began ? 1 : t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ? 3 : 2;
        }
        if (phase == 0 || phase != 1 && !down) { down = false; return; }
        if (phase == 1) lastPos = pos;
        Vector2 delta = pos - lastPos;
        lastPos = pos;
        down = phase != 3;
        if (touchStart == null && touchDown == null && touchUp == null) return;
        var g = new Gesture
        {
            position = pos, deltaPosition = delta, pickedObject = Pick(pos)
        };
        if (phase == 1) touchStart?.Invoke(g);
        if (phase != 3) touchDown?.Invoke(g); // as EasyTouch: every frame the finger is down, the first one too
        else touchUp?.Invoke(g);
    }

    static GameObject Pick(Vector2 screen)
    {
        Camera cam = Camera.main;
        if (cam == null) return null;
        Vector2 world = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0));
        RaycastHit2D hit = Physics2D.Raycast(world, Vector2.zero, float.PositiveInfinity, -1);
        return hit.collider != null ? hit.collider.gameObject : null;
    }
}
