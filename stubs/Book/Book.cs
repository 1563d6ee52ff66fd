// Stand-in for the page-curl Book asset (can't be had here): no page rendering, only the page state, drag/release flips,
// the flip event and, for what the scene draws on each page, only the open pages' objects active.
using System;
using UnityEngine;

public class Book : MonoBehaviour
{
    public static event Action On_Flip;

    public Sprite[] bookPages = new Sprite[0];
    public int currentPage = 0;          // index of the right-hand page; the left page is currentPage - 1
    public bool interactable = true;
    public GameObject[] pageContents = new GameObject[0];
    public int TotalPageCount => bookPages == null ? 0 : bookPages.Length;

    bool pageDragging, forward;

    void Start() { ShowOpenPages(); }

    void ShowOpenPages()
    {
        for (int i = 0; i < pageContents.Length; i++) pageContents[i].SetActive(i == currentPage - 1 || i == currentPage);
    }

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
        ShowOpenPages();
        On_Flip?.Invoke();
    }
}
