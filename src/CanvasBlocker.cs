using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Full-screen blocker that reports clicks so open panels can close.
/// </summary>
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

    /// <summary>
    /// Raises true on disable too, so listeners never receive false from here.
    /// </summary>
    private void OnDisable()
    {
        if (OnCanvasLocked != null) OnCanvasLocked(true);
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
