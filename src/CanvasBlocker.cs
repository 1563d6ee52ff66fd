/*
 * Blocking UI layer that broadcasts its own visibility through OnCanvasLocked, true on enable and
 * false on disable. It also forwards pointer clicks on itself to OnClick, which DialoguePanel uses
 * to close its panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CanvasBlocker : MonoBehaviour, IPointerClickHandler
{
    public delegate void Callback(bool locked);
    public static event Callback OnCanvasLocked;

    public delegate void ActionCallback();
    public static event ActionCallback OnClick;

    private void OnEnable()
    {
        if (OnCanvasLocked != null) OnCanvasLocked(true);
    }

    private void OnDisable()
    {
        if (OnCanvasLocked != null) OnCanvasLocked(false);
    }

    void Action()
    {
        if (OnClick != null) OnClick();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Action();
    }
}
