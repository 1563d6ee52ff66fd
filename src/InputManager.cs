/*
 * Singleton that reads the first touch each frame, converts it to world coordinates and passes its
 * phase to InputBase components. Objects registered with SetFocus get every phase except Began
 * through FocusedItems. The unfocused object under the touch, found by a 2D raycast on
 * touchInputMask, gets the phase through CheckTouch. The manager also records the touch's world
 * position and its change since the previous frame. While the listener is locked, Update returns
 * early, so no events are sent and position and delta keep their last values.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    #region Fields
    public LayerMask touchInputMask;

    /// <summary>
    /// This is a plain list: SetFocus does not check for duplicates, and RemoveFocus removes only
    /// one entry.
    /// </summary>
    private List<InputBase> focused;
    private Vector2 touchPosition;
    private Vector2 prevTouchPosition;
    private Vector2 deltaPosition;
    private bool lockTouchListener;
    #endregion

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        Init();
    }

    public void Init()
    {
        this.focused = new List<InputBase>();
        this.lockTouchListener = false;

        this.touchPosition = new Vector2();
        this.prevTouchPosition = new Vector2();
        this.deltaPosition = new Vector2();
    }

    public void Release()
    {
        this.focused.Clear();
        this.lockTouchListener = false;
    }

    public void LockListener(bool _lock)
    {
        lockTouchListener = _lock;
    }

    public bool IsListenerLocked()
    {
        return lockTouchListener;
    }

    public Vector2 GetTouchPosition()
    {
        return touchPosition;
    }

    public Vector2 GetDeltaPosition()
    {
        return deltaPosition;
    }

    public bool HasFocusedObjects()
    {
        return (focused.Count > 0);
    }

    public void SetFocus(InputBase _focus)
    {
        focused.Add(_focus);
    }

    public void RemoveFocus(InputBase _focus)
    {
        focused.Remove(_focus);
    }

    public void ClearFocus()
    {
        focused.Clear();
    }

    private void CheckTouch(TouchPhase phase, Vector3 position)
    {
        ////convert touch positin to the world space coordinates
        Vector3 _touchPosition = Camera.main.ScreenToWorldPoint(position);

        // A zero direction casts at a single point and returns the first collider on the mask that
        // contains it.
        RaycastHit2D hit = Physics2D.Raycast(_touchPosition, Vector2.zero, 20.0f, touchInputMask);

        ////ray cast to determine the object pointed by the touch
        if (hit.collider != null)
        {
            GameObject obj = hit.transform.gameObject;
            InputBase input = obj.GetComponent<InputBase>();
            if (input)
            {
                //pass the hit information as it will be used to calculate the relative position
                Touch(input, phase, hit.point);
            }
        }
    }

    private bool Touch(InputBase input, TouchPhase phase, Vector2 point, bool focus = false)
    {
        bool result = false;

        // Matching IsFocused against focus keeps one object from getting the same phase through
        // both passes.
        if (input != null && input.IsFocused() == focus)
        {
            if (phase == TouchPhase.Began)
            {
                result = input.OnTouchDown(point);
            }
            if (phase == TouchPhase.Ended)
            {
                result = input.OnTouchUp(point);
            }
            // Stationary counts as a move, so a held finger keeps sending OnTouchMove.
            if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
            {
                result = input.OnTouchMove(point);
            }
            if (phase == TouchPhase.Canceled)
            {
                result = input.OnTouchExit(point);
            }
        }

        return result;
    }

    private void FocusedItems()
    {
        // With no touch the phase stays Began, so the focused pass is skipped.
        TouchPhase phase = TouchPhase.Began;
        Vector3 position = new Vector3();
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            phase = touch.phase;
            position = touch.position;
        }
        position = Camera.main.ScreenToWorldPoint(position);

        if (phase != TouchPhase.Began)
        {
            // The loop runs backwards, so a handler that removes its own entry from focus does not
            // cause a skip.
            for (int i = focused.Count - 1; i >= 0; i--)
            {
                InputBase obj = focused[i];
                Touch(obj, phase, position, true);
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {
        prevTouchPosition = touchPosition;

        if (lockTouchListener)
        {
            return;
        }

        // when focus is need for an object
        this.FocusedItems();

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            CheckTouch(touch.phase, touch.position);

            this.touchPosition = Camera.main.ScreenToWorldPoint(touch.position);

            if (touch.phase == TouchPhase.Began)
            {
                // On a new touch the previous position is set equal to the current one, so the
                // first delta is zero rather than a jump from where the last touch ended.
                this.prevTouchPosition = touchPosition;
            }
        }

        // For example, prev (1, 1) and current (1.5, 0.8) give (0.5, -0.2); with no touch the
        // position is unchanged and delta is zero.
        this.deltaPosition = this.touchPosition - this.prevTouchPosition;
    }
}
