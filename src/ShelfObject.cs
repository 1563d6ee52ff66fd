/*
 * Makes a shelf item that spawns a product when touched and sends it to the trolley. FillShelves
 * sets its ID, type and sprite through Init, which relies on the renderer cached in OnEnable.
 */
using UnityEngine;

public class ShelfObject : MonoBehaviour {
    SpriteRenderer spriteComponent;
    private int ID;
    EnumsOfGame.TypeProduct type;
    private int _numOfTask;

    public void Init(int number, Sprite sprite, EnumsOfGame.TypeProduct type_sc)
    {
        type = type_sc;
        ID = number;
        spriteComponent.sprite = sprite;
    }
    public void OnEnable()
    {
        spriteComponent = GetComponent<SpriteRenderer>();
        // Subscribed here and removed in OnDisable, so re-enabling does not add a second handler.
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    // Touch start event.
    private void On_TouchStart(Gesture gesture)
    {
        // Verify if it's this object.
        if (gesture.pickedObject == this.gameObject)
        {
            // Once the department's end flag is set, touches are ignored.
            if (!MeatAndCheeseDepartmentController.Instance.end)
            {
                GameObject Object = Instantiate(MeatAndCheeseDepartmentController.Instance.PrefabProduct, transform.position, Quaternion.identity) as GameObject;
                // The trolley view uses the product's first slice sprite, and the task index is -1
                // for products outside the task list.
                Sprite tmpSprite = MeatAndCheeseDepartmentController.Instance.GetSpriteByIdForTRolley(ID, type);
                Product product = Object.GetComponent<Product>();
                product.Init(tmpSprite, ID, type, MeatAndCheeseDepartmentController.Instance.GetNumberProductOfTask(type, ID));
                product.MoveToTrolley(product);
                Object.name = tmpSprite.name;
            }
        }
    }
    public void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
}
