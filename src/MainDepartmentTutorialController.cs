/*
 * Init builds two endlessly looping finger tap hints, one on a trolley point and one on the
 * packages' position read at that moment; the getters hand them to other code to Play and Stop,
 * and return null until Init has run.
 */
using UnityEngine;
using OBTAVEL_Tutorials;

/// <summary>
/// Отображения туториала на первом уровне(Отдел колбас и мяс)
/// </summary>
public class MainDepartmentTutorialController : TutorialManager
{
    private FingerTutorial tapTrolley;
    private FingerTutorial tapPackage;

    public void Init(Vector2 trolley, Transform packages)
    {
        tapTrolley = new FingerTutorial(new Tap(trolley).SetLoops(-1));
        tapPackage = new FingerTutorial(new Tap(packages.position).SetLoops(-1));
    }

    public FingerTutorial GetTapTrolley()
    {
        return tapTrolley;
    }

    public FingerTutorial GetTapPackage()
    {
        return tapPackage;
    }	
}
