/*
 * One selectable product on a catalogue page, set up by ContentsController with sprite, discount
 * flag, type, page number and book. Touch handlers treat movement of more than 1 unit as a swipe
 * for the Book, and anything else as a tap on Put. Selecting records the product with
 * GameTaskController, marks it and locks every object of its type. Tapping again while blocked
 * undoes this, but only if GameTaskController still holds it. A non-discounted pick plays two
 * lines and then PutMark runs Put on the now-blocked object, unselecting it.
 */
using DG.Tweening;
using FenveFen;
using UnityEngine;
using UnityEngine.UI;

public class PageObject : MonoBehaviour {

    
    private int _numPage;
    public Image image;
    public GameObject mark;
    public GameObject discount;
    public Image place;
    private ContentsController _controller;
    private bool _block;
    private bool _isDiscount;
    private EnumsOfGame.TypeProduct _type;
    private Tween putTween;
    public bool leftObject;

    private Book book;

    public bool isActive;
    private float xPositionTmp;
    private bool swipeActive;
    private bool start;
    public void Active()
    {
        isActive = true;
    }

    /// <summary>
    /// Write-only; BlockObjectsByType sets it on every object of a type, including the one just
    /// selected.
    /// </summary>
    public bool Block
    {
        set { _block = value; }
    }

    public GameObject Discount
    {
        get { return discount; }
    }

    public void Init(ContentsController controller, Sprite sprite, bool isDiscount, EnumsOfGame.TypeProduct type, int numPage, Book bookController)
    {
        _numPage = numPage;
        _controller = controller;
        image.sprite = sprite;
        _isDiscount = isDiscount;
        discount.SetActive(isDiscount);
        _type = type;
        book = bookController;
    }

    void Start()
    {
        isActive = false;
        _block = false;
        mark.SetActive(false);
        
    }

    void Put()
    {
        // Nothing happens unless HomePlaygroundController reports the journal as active.
        if (HomePlaygroundController.Instance.GetActiveJournal())
        {
            if (!_block)
            {
                AudioController.Release(true);
                // Killing the pending tween stops an earlier delayed unselect from firing after
                // this selection.
                putTween.Kill();
                _block = true;
                mark.SetActive(true);
                GameTaskController.Instance.AddDiscountedGoods(image.sprite, _isDiscount);
                _controller.BlockObjectsByType(_type, true);
                // Only objects on the first page report the tap, matching the object
                // ContentsController registers from page 0.
                if (_numPage == 0)
                {
                    HomePlaygroundController.Instance.TapObjectInPage();
                }

                if (!_isDiscount)
                {
                    putTween = DOVirtual.DelayedCall(AudioController.PlaySound("hp-7"), () =>
                    {
                        AudioController.PlaySound("hp-8");
                        PutMark();
                    });
                }

                else
                {
                    // Discounted picks count toward the controller's tally; non-discounted ones
                    // never do.
                    AudioController.PlaySound("hp-6");
                    _controller.ClickOfPageObject(1);
                }

            }
            else
            {
                putTween.Kill();
                // A sibling locked by another selection falls here too, but does nothing because
                // GameTaskController does not hold its sprite.
                if (GameTaskController.Instance.Contains(image.sprite, _isDiscount))
                {
                    _block = false;
                    mark.SetActive(false);
                    GameTaskController.Instance.RemoveDiscountedGoods(image.sprite, _isDiscount);
                    _controller.BlockObjectsByType(_type, false);

                    if (_isDiscount)
                    {
                        _controller.ClickOfPageObject(-1);
                    }
                }
            }

        }
    }

    public void PutMark()
    {
        Put();
    }

    void OnEnable()
    {
        // The image is looked up by child name on every enable, replacing any value set in the
        // inspector.
        place = transform.FindChild("place Text").GetComponent<Image>();
    }

    public void BeginDrug()
    {
        
    }

    public void EndDrug()
    {
        
    }

    private void EasyTouch_On_TouchStart1(Gesture gesture)
    {
        start = true;
        xPositionTmp = gesture.position.x;
    }

    private void EasyTouch_On_TouchStart(Gesture gesture)
    {
         
        // The drag call runs even below the swipe threshold. For example, with a start at 100 and
        // the touch now at 100.5, swipeActive stays false, but the left-page drag is still sent.
        if (Mathf.Abs(xPositionTmp - gesture.position.x) > 1 )
        {
            swipeActive = true;
        }
        if (xPositionTmp - gesture.position.x < 0)
        {
            
            book.OnMouseDragLeftPage();
        }
        else
        {
            book.OnMouseDragRightPage();
        }

    }

    private void EasyTouch_On_TouchUp(Gesture gesture)
    {
        // On release a swipe ends the book drag; otherwise the touch counts as a tap and toggles
        // selection.
        if (swipeActive)
        {
            swipeActive = false;
            book.OnMouseRelease();
        }
        else
        {
            Put();
        }
    }

    private void OnDisable()
    {
        
    }
}
