/*
 * Drives a tabletop animal's animator flags and DOTween moves. Tapping the animal hops it to a
 * random entry in points, Fly lifts it and sends it sideways, and GoTo glides it to a given
 * position. The isFly flag is the shared guard: it is set when a flight starts, so overlapping
 * taps or Fly calls are ignored until FlyToPoint's landing clears it. Animation speed is tweened
 * through UpdateSpeed alongside each move, then put back to 1 before the idle pose.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class Animal : MonoBehaviour
{
    /// <summary>
    /// Static and preset to an empty delegate, so it can be invoked with no subscribers; it is
    /// shared by every Animal instance.
    /// </summary>
    public static System.Action On_EndFly = delegate { };
    Animator _animator;
    /// <summary>
    /// Set true when a flight starts; FlyToPoint clears it on landing, while Fly leaves it set, so
    /// later Fly or FlyToPoint calls on this animal do nothing.
    /// </summary>
    bool isFly = false;
    public List<Transform> points;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void Init()
    {
        JumpFromTable();
    }

    public void JumpFromTable()
    {
        _animator.SetBool("JumpFromTable", true);
        _animator.SetBool("Jump", false);
    }

    public void Jump()
    {
        _animator.SetBool("JumpFromTable", false);
        _animator.SetBool("Jump", true);
    }

    public void Idle()
    {
        _animator.SetBool("JumpFromTable", false);
        _animator.SetBool("ToIdle", true);
    }

    /// <summary>
    /// Callback for the DOVirtual.Float tweens, so the animator speed follows the tweened value on
    /// each update.
    /// </summary>
    void UpdateSpeed(float val)
    {
        _animator.speed = val;
    }

    public void FlyToRandomPoint()
    {
        int randPositionInList = 0;

        // The int overload excludes the upper bound, so every index in the list can come out;
        // points must not be empty, or points[0] throws.
        randPositionInList = Random.Range(0, points.Count);

        FlyToPoint(points[randPositionInList], 0);
    }

    public void FlyToPoint(Transform pointTo, float delay)
    {
        if (!isFly)
        {
            // Mirrors the animal horizontally when the target lies to its left, so it faces the
            // direction of travel.
            if (transform.position.x > pointTo.position.x)
                transform.DOScale(new Vector2(-1, 1), 0);
            else
                transform.DOScale(Vector2.one, 0);

            float distance = Vector2.Distance(transform.position, pointTo.position);
            isFly = true;
            JumpFromTable();
            // Glide time grows with distance at 3 units per second; for example, 6 units apart
            // gives a 2 second glide.
            float duration = distance / 3;
            DOVirtual.DelayedCall(0.5f, delegate
            {
                _animator.speed = 1.5f;
                JumpFromTable();
                DOVirtual.Float(0.4f, 1.5f, 2f, UpdateSpeed).SetEase(Ease.Linear);
                // Rises 0.5 units in 0.3 seconds before the glide; the glide ends 0.52 units above
                // the target point.
                transform.DOMove(transform.position + Vector3.up * 0.5f, 0.3f).SetEase(Ease.InQuint).OnComplete(delegate
                {
                    JumpFromTable();
                    transform.DOMove(pointTo.position + Vector3.up * 0.52f, duration).SetEase(Ease.OutQuad).SetDelay(delay).OnComplete(delegate ()
                    {
                        DOVirtual.Float(1.5f, 0.5f, 0.2f, UpdateSpeed).SetEase(Ease.Linear).SetDelay(delay).OnComplete(delegate
                        {
                            Idle();
                            _animator.speed = 1;
                        });
                        // Flips isFly back to false, the only place a flight ends; the slow-down
                        // tween and Idle still run afterwards.
                        isFly = !isFly;
                        _animator.speed = 1;
                    });
                    // Raised when the lift ends, not on landing.
                    On_EndFly();
                });

            });
        }
    }

    public void Fly()
    {
        if (!isFly)
        {
            isFly = true;
            JumpFromTable();
            DOVirtual.DelayedCall(0.5f, delegate ()
            {
                _animator.speed = (0.4f);
                JumpFromTable();
                DOVirtual.Float(0.4f, 1.5f, 2f, UpdateSpeed).SetEase(Ease.Linear);
                // Climbs 1.2 units over 1 second, then slides right by GetScreen.right over 1
                // second before On_EndFly fires.
                transform.DOMove(transform.position + Vector3.up * 1.2f, 1f).SetEase(Ease.InQuart).OnComplete(delegate
                {
                    transform.DOMove(transform.position + Vector3.right * GetScreen.right, 1).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        On_EndFly();
                    });
                });
            });
        }
    }

    public void GoTo(Vector2 point, float delay)
    {
        JumpFromTable();
        // The speed tween lasts 2 seconds but the move only 1.5, so it is kept in speed and killed
        // on arrival; otherwise it would keep overwriting the speed of 1 set for Idle.
        Tween speed = DOVirtual.Float(1.5f, 0.2f, 2, UpdateSpeed).SetEase(Ease.Linear).SetDelay(delay);
        transform.DOMove(point, 1.5f).SetEase(Ease.OutQuad).SetDelay(delay).OnComplete(delegate
        {
            speed.Kill();
            _animator.speed = 1;
            Idle();
        });
    }

    #region Touches
    public void OnEnable()
    {
        // Subscribes while enabled and unsubscribes in OnDisable, so a disabled animal ignores
        // taps and no handler outlives it.
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
    }

    void EasyTouch_On_TouchDown(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            // Only a touch whose picked object is this animal's own GameObject starts a flight.
            if (gesture.pickedObject == gameObject)
            {
                FlyToRandomPoint();
            }
        }
    }

    public void OnDisable()
    {
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
    }
    #endregion
}
