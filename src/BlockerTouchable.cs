/*
 * Input receiver that swallows touches: touch down takes focus from InputManager and touch up
 * releases it, both returning true, while ButtonDown and ButtonUp are empty hooks.
 */
using UnityEngine;

public class BlockerTouchable :InputBase
{
    public void ButtonUp()
    {

    }

    public void ButtonDown()
    {

    }

    public override bool OnTouchDown(Vector2 point)
    {
        this.ButtonDown();
        focus = true;

        InputManager.Instance.SetFocus(this.GetComponent<InputBase>());
        
        this.ButtonDown();

        return true;
    }

    public override bool OnTouchUp(Vector2 point)
    {
        this.ButtonUp();

        // Focus is released only if this object took it on touch down.
        if (focus)
        {
            focus = false;
            InputManager.Instance.RemoveFocus(this.GetComponent<InputBase>());
            if (this.gameObject.GetComponent<Collider2D>().OverlapPoint(point))
            {
                this.ButtonUp();
            }
        }

        return true;
    }
}
