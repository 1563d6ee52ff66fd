/*
 * Drives a tutorial finger sprite along one of three patterns chosen by `state`. In swipe mode the
 * finger slides from the start toward the target at `speed` units per second and then jumps back
 * to the start. In swipe_2 mode it travels back and forth between the two points. In touch mode it
 * sits on the touch target and pulses its scale in an endless DOTween yoyo. Awake hides the
 * sprite, and On and Off show or hide it together with the linked SpriteTouchHandler. On and Off
 * run Awake themselves when finger or image is still unset.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class FingerSwipe : MonoBehaviour
{
    [SerializeField] SpriteTouchHandler touchHandler;

    public SpriteTouchHandler TouchHandler
    {
        get => touchHandler;
    }

    [SerializeField] Transform finger;

    [SerializeField] State state;

    [Header("Swipe and Swipe_2:")]
    [SerializeField] Transform startPosition;
    [SerializeField] Transform targetPositionSwipe;
    [SerializeField] [Range(0, 100)] float speed;

    [Header("Touch:")]
    [SerializeField] Transform targetPositionTouch;


    Vector3 startFingerScale;
    /// <summary>
    /// Direction flag for swipe_2: true while heading to targetPositionSwipe, false while returning
    /// to startPosition.
    /// </summary>
    bool moveToTarget;
    private SpriteRenderer image;

    private enum State
    {
        swipe,
        touch,
        swipe_2
    }

    void Awake()
    {
        moveToTarget = true;
        if (finger == null)
        {
            finger = transform.GetChild(0);
        }
        if(image == null)
        {
            image = finger.GetComponent<SpriteRenderer>();
        }
        
        image.enabled = false;
    }

    void Start()
    {
        // Captured once in Start. The touch pulse grows by 0.2 on every axis, so a scale of 1
        // yoyos between 1 and 1.2 every 0.5 seconds.
        startFingerScale = finger.transform.localScale;

        if (state == State.touch)
        {
            if (targetPositionTouch != null)
                finger.position = targetPositionTouch.position;
            finger.DOScale(new Vector3(startFingerScale.x + 0.2f, startFingerScale.y + 0.2f, startFingerScale.z + 0.2f), 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    void Update()
    {
        if (state == State.swipe)
        {
                // MoveTowards returns the target exactly once the remaining distance fits within
                // one step, so this comparison eventually fails and the snap-back branch runs.
                if (finger.transform.position != targetPositionSwipe.position)
                {
                    finger.transform.position = Vector3.MoveTowards(finger.transform.position, targetPositionSwipe.position, speed * Time.deltaTime);                    
                }
                else
                {                 
                  // Runs on the frame after arrival, so swipe mode only ever animates in one
                  // direction.
                  finger.transform.position = startPosition.position;
                }
        }

        if (state == State.swipe_2)
        {
            if(moveToTarget)
            {
                finger.transform.position = Vector3.MoveTowards(finger.transform.position, targetPositionSwipe.position, speed * Time.deltaTime);
                // The direction flips only when the finger lands exactly on the end point, which
                // MoveTowards guarantees on the final step.
                if(finger.transform.position == targetPositionSwipe.position)
                {
                    moveToTarget = false;
                }
            }
            else
            {
                finger.transform.position = Vector3.MoveTowards(finger.transform.position, startPosition.position, speed * Time.deltaTime);
                if (finger.transform.position == startPosition.position)
                {
                    moveToTarget = true;
                }
            }
        }
    }

    /// <summary>
    /// Changes only the destination. The finger keeps its current position and heads there on the
    /// next Update.
    /// </summary>
    public void SetTarget( Transform position)
    {
        targetPositionSwipe = position;
    }

    public void SetStartPosition(Transform position)
    {
        startPosition = position;
        // Unlike SetTarget, this also teleports the finger onto the new start.
        finger.transform.position = position.position;
    }

    public void Off()
    {
        if(finger == null || image == null)
        {
            Awake();
        }

        if (TouchHandler != null)
        {
            TouchHandler.enabled = false;
        }
        image.enabled = false;
        // Only swipe mode is rewound on Off. A swipe_2 finger keeps its mid-path position and
        // moveToTarget value.
        if (state == State.swipe)
        {
            finger.transform.position = startPosition.position;
        }
    }

    public void On()
    {
        if(finger == null || image == null)
        {
            Awake();
        }

        // When a touch target is assigned, the finger is moved onto it in every state, not only
        // touch.
        if (targetPositionTouch != null)
            finger.position = targetPositionTouch.position;

        if (TouchHandler != null)
        {
            TouchHandler.enabled = true;
        }
        image.enabled = true;
    }

    public bool FingerState()
    {
        // isVisible is true only while some camera renders the sprite, so a disabled image or an
        // offscreen finger both give false.
        if(image.isVisible)
            return true;
        else
            return false;
	}
}
