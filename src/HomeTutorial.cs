/*
 * Drives a two-step finger hint in the book: tap a point on a page, then swipe the book left.
 * AddPointInBook must supply pointInBook before Init builds both looping hints. Hints play only
 * after StartTutorial and stop for good once the swipe hint's OnComplete calls Copmlate.
 * TapPointInPage moves from the tap hint to the swipe hint, while Releas and FlipPage stop both.
 */
using DG.Tweening;
using OBTAVEL_Tutorials;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;

public class HomeTutorial : TutorialManager {

    private FingerTutorial finger;
    public Transform bookPoint;
    public Transform pointInBook;
    private FingerTutorial tapPointInBook;
    private FingerTutorial swipeOfBook;
    private bool isCompleted;
    private bool startTutorial;


    public void AddPointInBook(Transform point)
    {
        pointInBook = point;
    }

    public void StartTutorial()
    {
        startTutorial = true;

    } 

    public void Init()
    {
        
        tapPointInBook = new FingerTutorial(new Tap(pointInBook,false).SetLoops(-1));
        // bookPoint.position is a Vector3 copied at this call, so moving bookPoint later does not
        // move the swipe.
        swipeOfBook = new FingerTutorial( new OBTAVEL_Tutorials.Swipe(bookPoint.position, Directions.Left).SetLoops(-1).OnComplete(()=>Copmlate()));
        
    }

    public void Copmlate()
    {
        isCompleted = true;
    }

    public void PlayTapPageObject()
    {
        if (!isCompleted && startTutorial)
        {
            tapPointInBook.Play();
        }
        
    }

    public void PlaySwipeOfBook()
    {
        if (!isCompleted && startTutorial)
        {
            // Starting the swipe hint also stops the tap hint, so only one finger shows.
            swipeOfBook.Play();
            tapPointInBook.Stop();
        }
        
    }

    public void FlipPage()
    {
        
        if (!isCompleted && startTutorial)
        {
            tapPointInBook.Stop();
            swipeOfBook.Stop();
        }
    }

    public void TapPointInPage()
    {
        PlaySwipeOfBook();
    }

    public void Releas()
    {
        FlipPage();
    }

    void Start()
    {

    }

    public void Play()
    {

        
    }

    public void NextStep()
    {
        
    }

    private void Check()
    {

    }
}
