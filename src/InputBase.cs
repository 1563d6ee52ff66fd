using UnityEngine;

/// <summary>
/// Base for objects InputManager sends touches to. A subclass sets focus while it holds the touch,
/// so the moves and the release come to it through InputManager's focused list. Each handler
/// returns whether it used the touch; the base ones use none.
/// </summary>
public class InputBase : MonoBehaviour
{
    protected bool focus;

    public bool IsFocused()
    {
        return focus;
    }

    public virtual bool OnTouchDown(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchUp(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchMove(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchExit(Vector2 point)
    {
        return false;
    }
}
