/*
 * Shows looping finger hints for the slicing scene, moving them along as static events arrive from
 * the slicer, scale, printer, scene controller and bad George. The usual chain goes: tap the
 * trolley, tap the slicer button, tap the scale button, swipe the place, tap the scale buttons
 * when packaging starts, then drag or tap the printed check. Most hints are set to null once
 * finished so repeated events cannot restart them. Sticking the check, or reconnecting a cable
 * after a disconnect hint, marks the tutorial completed, which unlocks extra tap hints.
 */
using UnityEngine;
using OBTAVEL_Tutorials;
using DG.Tweening;

public class SlicePlaygroundTutorial : TutorialManager
{
    /// <summary>
    /// Scene anchors whose positions the hints point at.
    /// </summary>
    public Transform trolley, buttonSlicer, buttonLibra, place, socketLibra, socketSlicer;
    public Transform librasButtons;

    /// <summary>
    /// Set by the first printed check; while it is non-null, later prints are ignored.
    /// </summary>
    Transform _check;

    /// <summary>
    /// Init does not create tapSocket or dragCheck. tapTrolley is reused later for the check hint.
    /// </summary>
    private FingerTutorial tapTrolley, tapSlicersBtn, tapLibrasBtn, swipePlace,tapSocket, tapLibrasButtonsCheck;
    private FingerTutorial dragCheck;

    /// <summary>
    /// Chooses between a drag hint and a tap hint for the printed check.
    /// </summary>
    EnumsOfGame.GameMode gameMode;

    /// <summary>
    /// Required by AddExtraTutorial_Tap before any extra hint appears.
    /// </summary>
    bool isCompleted;

    public void Start()
    {
        if(BufferManager.GetVar(BufferManager.Vars.GameMode)!= null)
        {
            // The mode is stored as an int and cast back to the enum; with no stored value it
            // falls back to Easy.
            gameMode = (EnumsOfGame.GameMode)(int)BufferManager.GetVar(BufferManager.Vars.GameMode);
        }
        else
        {
            gameMode = EnumsOfGame.GameMode.Easy;
        }

        Init();
        tapTrolley.Play();
    }

    public void Init()
    {
        tapTrolley = new FingerTutorial(
                new Tap(trolley.position).SetLoops(-1));
        tapSlicersBtn = new FingerTutorial(new Tap(buttonSlicer.position).SetLoops(-1));
        tapLibrasBtn = new FingerTutorial(new Tap(buttonLibra.position).SetLoops(-1));
        // Swipes from 0.5 left to 1.2 right of the place in 0.4 s and yoyos back and forth.
        swipePlace = new FingerTutorial(new Drag(place.position - Vector3.right * 0.5f, place.position + Vector3.right * 1.2f, 0.4f, DG.Tweening.PathType.Linear, DG.Tweening.PathMode.Full3D).SetLoops(-1,LoopType.Yoyo));
        tapLibrasButtonsCheck = new FingerTutorial(new Tap(librasButtons.position).SetLoops(-1));
    }

    public void Copmlate()
    {
        isCompleted = true;
    }

    #region Events
    /// <summary>
    /// Nulling the slicer hint keeps a later AddObjectToSlicer from starting it again.
    /// </summary>
    void SlicerEnabled()
    {
        if (tapSlicersBtn != null)
        {
            tapSlicersBtn.Stop();
            tapSlicersBtn = null;
        }
        if (tapLibrasBtn != null)
        {
            tapLibrasBtn.Play();
        }        
    }

    void SlicerCableConnect()
    {
    }

    /// <summary>
    /// The trolley hint is stopped but not nulled; printerCheck_On_printCheck later replaces it
    /// with the check hint.
    /// </summary>
    void AddObjectToSlicer()
    {
        if (tapTrolley != null)
        {
            tapTrolley.Stop();
        }
        if (tapSlicersBtn != null)
        {
            tapSlicersBtn.Play();
        }
    }

    void LibraEnabled()
    {
        if (tapLibrasBtn != null)
        {
            tapLibrasBtn.Stop();
            tapLibrasBtn = null;
        }
        if (swipePlace != null)
        {
            swipePlace.Play();
        }
    }

    void LibrasCableConnect()
    {
        
    }

    void AddObjectToLibra()
    {
        if(swipePlace != null)
        {
            swipePlace.Stop();
            swipePlace = null;
        }
    }
    #endregion

    void On_Packaging()
    {
        if (tapLibrasButtonsCheck != null)
        {
            tapLibrasButtonsCheck.Play();
        }
    }

    /// <summary>
    /// This expects the scale-buttons hint, created in Init, to still exist. In Easy mode the drag
    /// goes from the check to the first child of the current package; in other modes it is a tap on
    /// the check.
    /// </summary>
    void printerCheck_On_printCheck(Transform check)
    {
        if (_check == null)
        {
            tapLibrasButtonsCheck.Stop();
            tapLibrasButtonsCheck = null;
            _check = check;

            if (gameMode == EnumsOfGame.GameMode.Easy)
            {                
                tapTrolley = new FingerTutorial(new DragNDrop(_check.position, SceneSlicingController.Instance.GetSelectPuckage().transform.GetChild(0).position, 0.4f).SetLoops(-1, LoopType.Restart));
            }
            else
            {
                tapTrolley = new FingerTutorial(new Tap(check.position).SetLoops(-1));
            }

            tapTrolley.Play();
        }
    }

    /// <summary>
    /// Completes only when a check hint is running.
    /// </summary>
    void OnStickCheck()
    {
        if(tapTrolley != null)
        {
            tapTrolley.Stop();
            tapTrolley = null;

            Copmlate();
        }
    }

    void SlicerCableDisconnect()
    {
        
    }

    /// <summary>
    /// Only one socket hint is ever created, placed 1.2 units right of the disconnect point.
    /// </summary>
    void BadJeorgeController_On_CableDisconnect(Transform point)
    {
        if(tapSocket == null)
        {
            tapSocket = new FingerTutorial(new Tap(point.position + Vector3.right * 1.2f).SetLoops(-1));
            tapSocket.Play();
        }
    }

    /// <summary>
    /// tapSocket is stopped but kept, so a later disconnect creates no new hint.
    /// </summary>
    void On_CableConnect()
    {
        if(tapSocket != null)
        {
            tapSocket.Stop();
            isCompleted = true;
        }
    }

    #region Production
    public void OnEnable()
    {
        SlicerController.On_Enable += SlicerEnabled;
        SlicerController.On_CableConnect += SlicerCableConnect;
        SlicerController.On_CableDisconnect += SlicerCableDisconnect;
        SlicerController.On_AddObject += AddObjectToSlicer;
        LibraController.On_Enable += LibraEnabled;
        LibraController.On_Enable += LibrasCableConnect;
        LibraController.On_AddObject += AddObjectToLibra;

        SceneSlicingController.On_Packaging += On_Packaging;
        PrinterCheck.On_PrintCheck += printerCheck_On_printCheck;

        SceneSlicingController.OnStickCheck += OnStickCheck;
        BadJeorgeController.On_CableDisconnect += BadJeorgeController_On_CableDisconnect;
        BadJeorgeController.On_CableConnect += On_CableConnect;        
    }

    public void OnDisable()
    {
        SlicerController.On_Enable -= SlicerEnabled;
        SlicerController.On_CableConnect -= SlicerCableConnect;
        SlicerController.On_CableDisconnect -= SlicerCableDisconnect;
        SlicerController.On_AddObject -= AddObjectToSlicer;
        LibraController.On_Enable -= LibraEnabled;
        LibraController.On_AddObject -= AddObjectToLibra;
        LibraController.On_Enable -= LibrasCableConnect;
        SceneSlicingController.On_Packaging -= On_Packaging;
        PrinterCheck.On_PrintCheck -= printerCheck_On_printCheck;

        SceneSlicingController.OnStickCheck -= OnStickCheck;
        BadJeorgeController.On_CableDisconnect -= BadJeorgeController_On_CableDisconnect;
        BadJeorgeController.On_CableConnect -= On_CableConnect;        
    }

    /// <summary>
    /// Adds at most one hint per id, and only after completion.
    /// </summary>
    public override void AddExtraTutorial_Tap(Vector2 position, int id)
    {
        if(!extarTutorialsGO_id.Contains(id) && isCompleted)
        {
            FingerTutorial tut = new FingerTutorial(new Tap(position).SetLoops(-1));
            tut.Play();
            extarTutorialsGO_id.Add(id);
            extarTutorials.Add(tut);
        }
    }
    #endregion
}
