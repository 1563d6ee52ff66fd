/*
 * Routes pointer drags on a book to its Book controller. The start of a drag picks the left or
 * right page by which half of bookCenter the pointer is in, and EndDrug releases it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Fllip : MonoBehaviour
{

    public Book bookController;

    private Vector2 pointStart;

    public RectTransform bookCenter;

    /// <summary>
    /// Takes BaseEventData so it can be hooked from an EventTrigger; the cast expects a pointer
    /// event.
    /// </summary>
    public void BeginDrag(BaseEventData e)
    {
        PointerEventData eventData = e as PointerEventData;
        pointStart = eventData.position;
        Vector2 localPosition;
        // Converts the screen point into bookCenter's local space using Camera.main, so x can be
        // compared with the rect's centre.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(bookCenter, eventData.position, Camera.main, out localPosition);

        if (localPosition.x < bookCenter.rect.center.x)
        {
            bookController.OnMouseDragLeftPage();
        }
        else
        {
            bookController.OnMouseDragRightPage();
        }

    }

    public void BeginDrugRight()
    {

    }

    public void EndDrug()
    {
        bookController.OnMouseRelease();
    }
}
