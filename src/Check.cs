/*
 * A receipt the player drags onto the package currently being served. A touch start on this
 * object, while it is active, enlarges it, marks it pressed and, for the slicing or vegetables
 * scene, looks up the target (the package's first child) and its GoodController. In Hard mode,
 * touch-down moves the receipt with the finger and snaps it once it is within 0.5 units of the
 * target. In other modes, the first touch-down after a press flies it there on its own. Either way
 * it is parented to the target, stops listening to touches, becomes inactive and raises
 * OnEndStickedReceipt with the goods.
 */
using UnityEngine;
using DG.Tweening;
using FenveFen;
using System;

public class Check : MonoBehaviour
{
    public delegate void Action(GoodController goods);
    public static event Action OnEndStickedReceipt;
    private bool _press;
    private bool isActive;

    private Vector2 _placeOfCreation;
    private Transform _placeCheckOfPackag;

    private GoodController goods;
    private EnumsOfGame.GameMode gameMode;
    public void Start()
    {
        // Falls back to Easy when no mode is stored, so without a setting the receipt uses the
        // automatic flight.
        if (BufferManager.GetVar(BufferManager.Vars.GameMode) != null)
            gameMode = (EnumsOfGame.GameMode)BufferManager.GetVar(BufferManager.Vars.GameMode);
        else
            gameMode = EnumsOfGame.GameMode.Easy;
        isActive = true;
    }
    public void OnEnable()
    {
        // The spawn point is captured each time the object is enabled; OnTouchUp tweens the
        // receipt back here.
        _placeOfCreation = transform.position;
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchDown += OnTouchDown;
        EasyTouch.On_TouchUp += OnTouchUp;
    }
    public void OnDisable()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchDown -= OnTouchDown;
        EasyTouch.On_TouchUp -= OnTouchUp;
    }
    public void OnTouchUp(Gesture gesture)
    {
        if (gesture.pickedObject && gesture.pickedObject == this.gameObject && isActive)
        {
            _press = false;
            transform.DOMove(_placeOfCreation, 0.5f).SetEase(Ease.Linear);
            transform.DOScale(Vector3.one, 0.1f);
        }
    }
    void AutoMove()
    {
        {
            // The 0.2 s flight ends with the same steps as the Hard-mode snap. Parenting with a
            // zero local offset keeps the receipt on the package if the package moves later.
            transform.DOMove(_placeCheckOfPackag.position, 0.2f).OnComplete(() =>
            {
                OnDisable();
                transform.parent = _placeCheckOfPackag;
                transform.DOLocalMove(Vector2.zero, 0f);
                OnEndStickedReceipt(goods);
                _placeCheckOfPackag = null;
            });
        }
    }
    public void OnTouchDown(Gesture gesture)
    {
        if (isActive)
        {
            if (_press)
            {
                // Hard mode converts the touch to a world point at depth 5 and moves there
                // instantly. Other modes start AutoMove and clear isActive, so every later touch
                // is ignored.
                if (gameMode == EnumsOfGame.GameMode.Hard)
                    transform.DOMove(gesture.GetTouchToWorldPoint(5), 0);
                else
                {
                    AutoMove();
                    isActive = false;
                    _press = false;
                }
            }
            // Checked on every touch-down in Hard mode. When the distance drops below 0.5 world
            // units, the receipt unsubscribes, deactivates, sticks to the target and reports the
            // goods.
            if (_placeCheckOfPackag != null)
            {
                if (gameMode == EnumsOfGame.GameMode.Hard)
                    if (Vector2.Distance(transform.position, _placeCheckOfPackag.position) < 0.5f)
                    {
                        OnDisable();
                        isActive = false;
                        _press = false;
                        transform.parent = _placeCheckOfPackag;
                        transform.DOLocalMove(Vector2.zero, 0f);
                        OnEndStickedReceipt(goods);
                        _placeCheckOfPackag = null;
                    }
            }
        }
    }
    public void OnTouchStart(Gesture gesture)
    {
        if (gesture.pickedObject && gesture.pickedObject == this.gameObject && isActive)
        {
            transform.DOScale(Vector3.one * 1.5f, 0.1f);
            _press = true;
            if (SceneLoader.Instance.GetTargetScene() == Scenes.SlicingScene)
            {
                // The target is the selected package's first child, while goods come from the
                // package itself. In any other scene both stay as they were.
                _placeCheckOfPackag = SceneSlicingController.Instance.GetSelectPuckage().transform.GetChild(0);
                goods = SceneSlicingController.Instance.GetSelectPuckage().GetComponent<GoodController>();
            }
            else if (SceneLoader.Instance.GetTargetScene() == Scenes.VegetablesAndFruitsScene)
            {
                _placeCheckOfPackag = VegetablesAndFruitsSceneController.Instance.Packege.transform.GetChild(0);
                goods = VegetablesAndFruitsSceneController.Instance.Packege.GetComponent<GoodController>();
            }
        }
    }
    public void Update()
    {

    }
}
