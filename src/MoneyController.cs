/*
 * Banknote input driven by EasyTouch events, which the note subscribes to in OnEnable and drops in
 * OnDisable. The note gets its PaymentController and home position only when
 * PaymentController.OnInit fires. The controller's SelectMoney field works as a lock, so only one
 * note at a time can be taken. Reaching the plate, by dragging or by the automatic tween, is
 * reported through the static OnOverlapPoint delegate.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// A banknote; in Easy mode it is dragged onto the plate, otherwise a tap sends it there by
/// itself.
/// </summary>
public class MoneyController : InputBase {

    public delegate void Action(MoneyController money);
    /// <summary>
    /// It is static, so one set of handlers serves every note; it is invoked without a null check,
    /// so a subscriber must be attached first.
    /// </summary>
    public static Action OnOverlapPoint;

    /// <summary>
    /// Set on the first press so the sound plays once; only a successful Easy-mode drop clears it.
    /// </summary>
    private bool dwn;
    EnumsOfGame.GameMode gameMode;

    #region Properties & Delegates

    public SpriteRenderer spriteRenderer { get; private set; }
    public int value;

    #endregion

    #region Private properties

    private PaymentController _controller;
    private Vector3 _oldPosition;
    private bool _isActive;

    #endregion

    #region Public methods

    #region Getters

    public int GetValue()
    {
        return this.value;
    }

    #endregion

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Init(PaymentController controller)
    {
        this._controller    = controller;
        gameMode = controller.GameMode;
        // Home position that MoveBack returns to.
        this._oldPosition   = transform.position;
        this._isActive      = true;
    }

    public void MoveBack()
    {
        // On completion the note becomes active again and releases the controller lock.
        transform.DOMove(this._oldPosition, 0.5f).OnComplete(delegate
            {
                this._isActive = true;
                this._controller.SelectMoney = null;
            });
    }

    public void AutoMove()
    {
        AudioController.PlaySound("BillCount_3");

        // The lock is taken before the tween starts, so other notes ignore touches while this one
        // travels.
        _controller.SelectMoney = this;

        transform.DOMove(_controller.GetPlate.transform.position, 0.3f).OnComplete(delegate
            {
                OnOverlapPoint(this);
            });
    }

    void EasyTouch_On_TouchDown(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            if (this._isActive && gesture.pickedObject == this.gameObject)
            {
                if (this._controller.SelectMoney == null)
                {
                    if (!dwn)
                    {
                        AudioController.PlaySound("BillCount_3");
                        dwn = true;
                    }

                    if (gameMode == EnumsOfGame.GameMode.Easy)
                    {
                        // This is a zero-length tween, so the note jumps to the touch point;
                        // Vector3.forward * 2 adds 2 to its z.
                        transform.DOMove(Camera.main.ScreenToWorldPoint(gesture.position) + Vector3.forward * 2, 0);
                    }
                    else
                    {
                        this._isActive = false;
                        this.AutoMove();
                    }
                }
            }
        }
    }
    
    void EasyTouch_On_TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            if (this._isActive && gesture.pickedObject == this.gameObject)
            {
                if (this._controller.SelectMoney == null)
                {
                    if (gameMode == EnumsOfGame.GameMode.Easy)
                    {
                        // The drop test uses the note's position, not the touch point.
                        if (this._controller.GetPlate.OverlapPoint(transform.position))
                        {
                            dwn = false;
                            this._isActive = false;
                            this._controller.SelectMoney = this;
                            OnOverlapPoint(this);
                        }
                        else
                        {
                            this.MoveBack();
                        }
                    }
                }
            }
        }
    }

    #endregion

    public void OnEnable()
    {
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
        // A note enabled after the controller has broadcast OnInit stays uninitialized until the
        // next broadcast.
        PaymentController.OnInit += PaymentController_OnInit;
    }

    void PaymentController_OnInit(PaymentController controller)
    {
        Init(controller);
    }

    public void OnDisable()
    {
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
        PaymentController.OnInit -= PaymentController_OnInit;
    }

    #region Animator methods

    /// <summary>
    /// Makes the same state changes as MoveBack's completion, without the tween.
    /// </summary>
    private void moveBack()
    {
        _isActive = true;
        _controller.SelectMoney = null;
    }

    /// <summary>
    /// Performs the same end step as AutoMove's completion.
    /// </summary>
    private void moveAuto()
    {
        OnOverlapPoint(this);
    }

    #endregion
}
