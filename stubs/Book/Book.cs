// Stand-in for the page-curl Book asset (can't be had here): no page rendering, only the page state, drag/release flips and the flip event.
using System;
using UnityEngine;

public class Book : MonoBehaviour
{
    public static event Action On_Flip;

    public Sprite[] bookPages = new Sprite[0];
    public int currentPage = 0;          // index of the right-hand page; the left page is currentPage - 1
    public bool interactable = true;
    public int TotalPageCount => bookPages == null ? 0 : bookPages.Length;

    bool pageDragging, forward;

    public void OnMouseDragRightPage()
    {
        if (!interactable || currentPage >= TotalPageCount) return;
        pageDragging = true; forward = true;
    }

    public void OnMouseDragLeftPage()
    {
        if (!interactable || currentPage <= 0) return;
        pageDragging = true; forward = false;
    }

    public void OnMouseRelease()
    {
        if (!interactable || !pageDragging) return;
        pageDragging = false;
        currentPage += forward ? 2 : -2;
        On_Flip?.Invoke();
    }
}
