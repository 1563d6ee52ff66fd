/*
 * Runs a slicing machine with a power button, a cable, a three-step piece-size selector and a
 * draggable place that triggers cuts. On and Off restart or pause one looping saw spin and swap
 * the button sprite. On powers up only when activity is not stopped and the cable is connected;
 * otherwise it plays an error and may add a tutorial tap hint. Dragging the place to near its far
 * end raises OnSlice once, and the cut re-arms only after the place returns near the start.
 * Release switches off, flies the held product away, then gives it to SceneSlicingController and
 * returns the game to Idle.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SlicerController : MonoBehaviour
{
    public static System.Action On_Enable;
    public static System.Action On_AddObject;
    public static System.Action On_CableConnect;
    public static System.Action On_CableDisconnect;

    [Header("=== components  ===")]
    public Transform arrowe;
    public Transform saw;
    public Transform place;
    public Transform placePoint;
    public SpriteRenderer spriteCommponenBtn;
    public Sprite[] spritesBtn;

    /// <summary>
    /// Inside this class the name Action means this two-argument delegate, so OnSlice uses it while
    /// the static hooks above spell out System.Action.
    /// </summary>
    public delegate void Action(Product product, int size);

    public static event Action OnSlice;

    private float xMinPlacePos;
    private float xMaxPlacePos;

    /// <summary>
    /// Indexed by _sizeOfThePiece - 1, so sizes 1, 2 and 3 point the arrow at 40, 0 and -40
    /// degrees.
    /// </summary>
    float[] arrowAngles = { 40f, 0f, -40f };

    /// <summary>
    /// Latch so a single drag to the far end cuts once rather than on every update while the place
    /// stays there.
    /// </summary>
    private bool dwnBtn;

    Tweener _sawTween;
    /// <summary>
    /// Coast-down spin started by Off; On kills it before restarting the looping spin.
    /// </summary>
    Tweener _sawInertion;

    private int _sizeOfThePiece;

    private bool _isEnabled;
    private bool _isBtnDown;

    private Product _objectSlicing;

    private bool _cableIsEnable;

    private bool _isStopActivity;

    #region Tutorial//

    TutorialManager tutorial;

    public void AddTutorial(TutorialManager tutorialManager)
    {
        tutorial = tutorialManager;
    }

    #endregion

    #region Public Method //

    public Transform GetPlacePoint => placePoint;

    public Transform GetSawPoint => saw;

    public Product GetObjectSlicing => _objectSlicing;

    public bool StopActivity { get => _isStopActivity; set => _isStopActivity = value; }

    /// <summary>
    /// True from AddSliceObject until the end of Release's fly-away animation.
    /// </summary>
    public bool Busy()
    {
        if (_objectSlicing != null) // if machine busy
            return true;

        return false;
    }

    public void Release()
    {
        Off();

        _objectSlicing.transform.DORotate(Vector3.forward * 420f, 0.99f);
        // _objectSlicing is cleared only when this move completes, so Busy stays true during the
        // one-second flight.
        _objectSlicing.transform.DOMove(new Vector2(-15f, 2f), 1f).OnComplete(() =>
        {
            SceneSlicingController.Instance.AddPackagInTrolley(_objectSlicing.GetId, _objectSlicing._type);
            _objectSlicing = null;
            SceneSlicingController.Instance.GameState = SceneSlicingController.GameStates.Idle;
        });

    }

    public void AddSliceObject(Product slicingObj)
    {
        _objectSlicing = slicingObj;
        On_AddObject();
    }

    public void TapToArrowe()
    {
        // Each step shifts place and saw by -0.01 on every axis; the wrap from 3 to 1 uses +0.02,
        // undoing two steps, e.g. 1→2→3→1 returns to the start.
        float offset = 0.01f;
        _sizeOfThePiece += 1;
        if (_sizeOfThePiece > 3)
        {
            _sizeOfThePiece = 1;
            offset *= -2f;
        }
        place.DOMove(place.position - Vector3.one * offset, 0.3f);
        saw.DOMove(saw.position - Vector3.one * offset, 0.3f);
        arrowe.DORotate(Vector3.forward * arrowAngles[_sizeOfThePiece - 1], 0.3f);

    }

    public void TapBtn_OnOff()
    {
        if (_isEnabled)
            Off();
        else
            On();
    }

    public void CableOff()
    {
        Off();
        On_CableDisconnect();
        _cableIsEnable = false;
    }

    public void CableOn()
    {
        if (tutorial != null) tutorial.StopAllExtraTutorials();
        _cableIsEnable = true;
        On_CableConnect();
        On();
    }

    #endregion

    #region Private Method//

    private void On()
    {
        if (!_isStopActivity)
        {
            if (_cableIsEnable)
            {
                _isEnabled = true;
                On_Enable();
                AudioController.PlaySound("TubeRotate");
                AudioController.PlaySound("engene", true);
                spriteCommponenBtn.sprite = spritesBtn[0];
                _sawInertion.Kill();
                _sawTween.Restart();
            }
            else
            {
                AudioController.PlaySound("error");

                if (tutorial != null) tutorial.AddExtraTutorial_Tap(spriteCommponenBtn.transform.position + new Vector3(-1.5f, -1f, 0), spriteCommponenBtn.gameObject.GetInstanceID());
            }
        }
    }



    /// <summary>
    /// The sprite change, sound and cleared flag happen even when the saw was not running.
    /// </summary>
    private void Off()
    {
        AudioController.PlaySound("TubeRotate");
        spriteCommponenBtn.sprite = spritesBtn[1];
        // Without power, or when already switched off, the saw is already idle, so there is
        // nothing to stop.
        if (_cableIsEnable && _isEnabled)
        {
            AudioController.StopSound("engene");
            _sawTween.Pause();
            // Spins a further 1500 degrees over 3 s with an ease that slows sharply, so the blade
            // coasts to a stop.
            _sawInertion = saw.DORotate(Vector3.forward * 1500f, 3f, RotateMode.FastBeyond360).SetEase(Ease.OutExpo);
        }
        _isEnabled = false;
    }

    #endregion

    #region MonoBehaviour Method //

    public void OnEnable()
    {
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
    }

    public void Cut()
    {
        OnSlice(_objectSlicing, _sizeOfThePiece);
    }

    void EasyTouch_On_TouchDown(Gesture gesture)
    {
        if (!_isStopActivity)
            if (_isEnabled)
                if (_cableIsEnable)
                    if (gesture.pickedObject != null)
                        if (gesture.pickedObject.tag == "Place_Slicer")
                        {
                            // Drag delta is scaled by 1/100, so a delta of 50 moves the place 0.5
                            // units before clamping to 0.09..1.5.
                            float xPos = place.localPosition.x + gesture.deltaPosition.x / 100f;
                            xPos = Mathf.Clamp(xPos, xMinPlacePos, xMaxPlacePos);

                            // A zero-length tween, used so the OnUpdate check runs on the new
                            // position; the 0.1 margins make the cut fire from 1.4 and re-arm
                            // below 0.19.
                            place.DOLocalMoveX(xPos, 0f).OnUpdate(() =>
                            {
                                if (place.localPosition.x >= xMaxPlacePos - 0.1f && !dwnBtn)
                                {
                                    dwnBtn = true;
                                    Cut();
                                }
                                if (place.localPosition.x <= xMinPlacePos + 0.1f && dwnBtn)
                                {
                                    dwnBtn = false;
                                }
                            });
                        }
    }

    public void OnDisable()
    {
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
    }

    void Start()
    {
        _isStopActivity = false;
        _cableIsEnable = true;
        xMinPlacePos = 0.09f;
        xMaxPlacePos = 1.5f;
        // One endless 0.2 s turn, built once and paused; On restarts it and Off pauses it.
        _sawTween = saw.DORotate(Vector3.forward * 360f, 0.2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).Pause();
        // _isEnabled is still false here, so this only sets the off sprite and plays the click;
        // the saw stays paused.
        Off();
        _sizeOfThePiece = 1;
    }

    void Update()
    {

    }
    #endregion
}
