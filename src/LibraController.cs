/*
 * A scale used by the slicing and vegetables scenes. Items dropped on it are parented to the pan,
 * which plays a punch animation. The item's size is then checked against the task weight: an
 * overshoot, a powered-down scale, or (for produce) a wrong sprite sends the item back. Otherwise
 * the item is counted, and when the total exactly meets the task, the scene controller's Packaging
 * runs. Power needs both the button flag _isEnabled and the cable flag _cableIsEnable. Screen text
 * is animated by DOText tweens kept in _tweensOFScreen so that a new print or power-off can kill
 * them. Start must run before any other call, since it creates the lists.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FenveFen;
using UnityEngine;

public class LibraController : MonoBehaviour
{
    public static System.Action On_Enable;
    public static System.Action On_AddObject;

    public delegate void Action(Piece lastPiese, int allSize);
    public static event Action OnWeighed;

    private List<Piece> pieces;
    private List<GoodController> goods;

    [Header("=== Screen ===")]
    public SpriteRenderer backgroundScreen;
    public UnityEngine.UI.Text textOfScreen;

    [Header("=== components  ===")]
    public Transform place;
    public SpriteRenderer spriteCommponenBtn;
    public Sprite[] spritesBtn;

    [Header("=== parametrs  ===")]
    public Vector2[] limits;
    public Color32[] colors;
    public PrinterCheck printerCheck;

    private int _weight;
    private bool _isEnabled;
    private float _oldPlacePosition;
    private Tween _placeTween;
    private bool _cableIsEnable;
    private bool _accessIsAllowed { get; set; }

    private List<Tween> _tweensOFScreen;

    public bool IsEnabled { get { return _isEnabled; } }
    public bool CableIsEnable { get { return _cableIsEnable; } }

    private TutorialManager tutorial;
    public void AddTutorial(TutorialManager tutorialManager)
    {
        tutorial = tutorialManager;
    }
    /// <summary>
    /// Zeroes the total, refreshes the screen (only if enabled), empties both item lists and resets
    /// the receipt printer.
    /// </summary>
    public void Release()
    {
        _weight = 0;
        printWeight();
        pieces.Clear();
        goods.Clear();
        printerCheck.Release();
    }

    public Vector3 GetPointOfPlace(float offsetY = 0)
    {
        Vector3 vec;
        vec.x = this.place.transform.position.x;
        // x is the pan's x; y is a random value between limits[1].y and limits[0].y added to the
        // pan's y and offsetY. Example: limits 0.2 and 0.5, pan y 1 and offset 0 give y in [1.2,
        // 1.5].
        vec.y = UnityEngine.Random.Range(limits[1].y, limits[0].y) + this.place.transform.position.y + offsetY;
        vec.z = 0;
        return vec;
    }
    void printWeight()
    {
        // Only a powered scale shows digits. Earlier screen tweens are killed first. OnKill writes
        // the final text, so an interrupted animation still ends on the current _weight, read when
        // the kill happens.
        if (_isEnabled)
        {
            for (int i = 0; i < _tweensOFScreen.Count; i++)
            {
                _tweensOFScreen[i].Kill();
            }
            _tweensOFScreen.Clear();
            _tweensOFScreen.Add(textOfScreen.DOText(_weight.ToString(), 0.5f, false).OnKill(() =>
          {
              textOfScreen.text = _weight.ToString();
          }));
        }
    }
    void PlceAnimation()
    {
        // Killing the previous punch and restoring the baseline y stops overlapping punches from
        // leaving the pan displaced. The punch is 0.05 units down over 0.2 s, with vibrato 3.
        _placeTween.Kill();
        SetPlacePosition(_oldPlacePosition);
        _placeTween = place.DOPunchPosition(Vector3.up * -0.05f, 0.2f, 3, 1);
    }
    void SetPlacePosition(float y)
    {
        Vector3 vec = place.localPosition;
        vec.y = y;
        place.localPosition = vec;
    }
    public void AddfruitOrVegetables(GoodController obj)
    {
        VegetablesAndFruitsSceneController.StructTask oldValue = VegetablesAndFruitsSceneController.Instance.GetTaskBykey(obj.spriteRenderer.sprite.name);
        obj.transform.parent = this.place.transform;
        PlceAnimation();

        var weightTask = (float)oldValue.count;
        // Size is the floor of the sprite's world width plus height. Example: bounds 1.3 × 0.9
        // give 2.2, so the size is 2.
        var weghtObjAdd = Mathf.FloorToInt(obj.spriteRenderer.sprite.bounds.size.x + obj.spriteRenderer.sprite.bounds.size.y);
        int size = weghtObjAdd;
        // The error sound is only for a powered-down scale; an overshoot or a wrong item is
        // returned silently.
        if (!IsEnabled || !_cableIsEnable)
        {
            AudioController.PlaySound("error");
        }
        // Example: task count 5, current weight 3 and size 2 give exactly 5, so Packaging runs and
        // the weight becomes 5. With size 3 the sum is 6, so the item goes back to the shelf.
        if ((weightTask < _weight + size) || (obj.spriteRenderer.sprite != oldValue.sprite) || !IsEnabled || !_cableIsEnable)
        {
            obj.moveBackOnShelve(obj);
        }
        else if (weightTask >= _weight + size)
        {
            if (weightTask == _weight + size)
            {
                // Packaging is called before this item is appended to goods and before _weight
                // grows.
                VegetablesAndFruitsSceneController.Instance.Packaging(goods);
            }
            goods.Add(obj);
            _weight += size;
            printWeight();

        }
    }
    public void AddPiece(Piece piece)
    {
        piece.transform.parent = this.place.transform;
        PlceAnimation();

        var weightTask = (float)SceneSlicingController.Instance.GetWeightOfTask(
            SceneSlicingController.Instance.Slicer.GetObjectSlicing.GetId,
            SceneSlicingController.Instance.Slicer.GetObjectSlicing.GetTypeProduct);
        int size = piece.GetSize;
        // Raised for every piece, whether or not it is accepted.
        On_AddObject();
        // An overshooting piece, or one landing while the scale is off or unplugged, goes to the
        // bucket and is not counted.
        if (weightTask < _weight + size || !IsEnabled || !_cableIsEnable)
        {
            SceneSlicingController.Instance.PieceGoBucket(piece);
        }
        else
        {
            if (weightTask == _weight + size)
            {
                SceneSlicingController.Instance.Packaging(pieces);
            }
            pieces.Add(piece);
            // Listeners receive the weight from before this piece. Example: weight 3 and piece 2
            // send 3, then the weight becomes 5.
            OnWeighed(piece, _weight);
            _weight += piece.GetSize;
            printWeight();

        }
    }
    public void TapBtn_OnOff()
    {
        AudioController.PlaySound("TubeRotate");
        if (_isEnabled)
            Off();
        else
            On();
    }
    public void CableOff()
    {
        // Unplugging powers the scale down first. A later button tap with the cable out still sets
        // _isEnabled, but AddPiece and AddfruitOrVegetables keep refusing items because they also
        // check _cableIsEnable.
        Off();
        _cableIsEnable = false;
    }
    public void CableOn()
    {
        if (tutorial != null)
        {
            tutorial.StopAllExtraTutorials();
        }
        _cableIsEnable = true;
        On();
    }
    private void On()
    {
        // Stores the pan's resting y, which PlceAnimation restores before each punch.
        _oldPlacePosition = place.localPosition.y;
        if (_cableIsEnable)
        {
            spriteCommponenBtn.sprite = spritesBtn[1];
            On_Enable();
            backgroundScreen.color = colors[1];
            // The screen flashes "0000", then "0" after a 0.2 s delay, then the real weight. Each
            // nested tween is added to _tweensOFScreen so that Off can stop the sequence partway.
            _tweensOFScreen.Add(textOfScreen.DOText("0000", 0.3f).OnComplete(() =>
            {
                _tweensOFScreen.Add(textOfScreen.DOText("0", 0.1f).SetDelay(0.2f).OnComplete(() =>
                {
                    printWeight();
                }));
            }));
        }
        else
        {
            if (tutorial != null)
            {
                // Without the cable, the tutorial points at the button using its instance id and
                // the error sound plays.
                tutorial.AddExtraTutorial_Tap(spriteCommponenBtn.transform.position + new Vector3(-1.5f, -1f), spriteCommponenBtn.gameObject.GetInstanceID());
            }
            AudioController.PlaySound("error");
        }

        _isEnabled = true;
    }
    private void Off()
    {
        for (int i = 0; i < _tweensOFScreen.Count; i++)
        {
            _tweensOFScreen[i].Kill();
        }
        spriteCommponenBtn.sprite = spritesBtn[0];
        // Blanks the screen; backgroundScreen then takes the off colour at index 0.
        textOfScreen.DOText(string.Empty, 0.1f);
        backgroundScreen.color = colors[0];
        _isEnabled = false;
    }

    public void Start()
    {
        // Starts with the cable plugged in, the weight at zero and the scale switched off. Off
        // needs _tweensOFScreen, so the list is created before Off is called.
        _tweensOFScreen = new List<Tween>();
        _cableIsEnable = true;
        _oldPlacePosition = place.localPosition.y;
        pieces = new List<Piece>();
        goods = new List<GoodController>();
        _weight = 0;
        Off();
    }
}
