/*
 * Moves a product spawned from a shelf into the trolley and back. Init records its sprite, ID,
 * type and task index. MoveToTrolley saves the start position and arcs the item into the trolley's
 * place. MoveToBack later returns it there and destroys it, and MoveTo tweens it to a given point.
 */
using DG.Tweening;
using UnityEngine;

public class Product : MonoBehaviour
{
    public SpriteRenderer sprite;
    /// <summary>
    /// Index into the task list, or -1 when the product is not part of any task.
    /// </summary>
    public int _numOfTask;
    public int _id;
    public Vector2 _oldPositions;
    public EnumsOfGame.TypeProduct _type;

    public EnumsOfGame.TypeProduct GetTypeProduct { get { return _type; } }
    public int GetId { get { return _id; } }
    public int NumOfTask { get { return _numOfTask; } }


    public void MoveTo(Vector2 position, Transform parent = null)
    {
        // Raises the sorting order while it moves; rotation and position both settle in .5 s, and
        // reparenting waits until arrival.
        sprite.sortingOrder = 11;
        transform.DORotate(Vector3.zero, .5f);
        transform.DOMove(position, .5f).OnComplete(() =>
        {
            if (parent != null)
            {
                transform.parent = parent;
            }
        });
    }

    public void Init(Sprite spr, int Id, EnumsOfGame.TypeProduct type, int numOfTask)
    {
        _type = type;
        _id = Id;
        sprite.sprite = spr;
        _numOfTask = numOfTask;

    }

    public void MoveToBack()
    {
        // Rises 5 units, then returns to the position saved by MoveToTrolley and destroys itself.
        transform.DOMoveY(transform.position.y + 5, .5f).OnComplete(() =>
        {
            transform.DOMove(_oldPositions, .5f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        });
    }

    public void MoveToTrolley(Product obj)
    {
        var trolley = MeatAndCheeseDepartmentController.Instance.Trolley;
        Transform place = trolley.GetPlace;
        _oldPositions = transform.position;
        obj.transform.DORotate(new Vector3(0, 0, Random.Range(-180, 180)), 1);
        // z is set to the place's z at once and only x and y are tweened: x over 1 s, and y up 1
        // unit for .5 s, then down with a bounce for .5 s.
        obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y,place.transform.position.z);
        obj.transform.DOMoveX(place.position.x, 1);
        obj.transform.DOMoveY(transform.position.y + 1, .5f).OnComplete(() =>
        {
            obj.transform.DOMoveY(place.position.y, .5f).SetEase(Ease.OutBounce).OnComplete(() => {
                // The trolley takes the item only after it lands; this object is then parented to
                // the place.
                trolley.MoveToTrolley(obj);
                transform.parent = place;
            });
        });
        obj.GetComponent<SpriteRenderer>().sortingOrder = 15;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
