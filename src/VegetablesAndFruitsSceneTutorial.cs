/*
 * Drives the finger hints for the first weighing: a tap on the libra button until a libra is
 * enabled, a tap on the check button once packaging starts, then, when the check prints, a drag to
 * the package in Easy mode or a tap on the check otherwise. That last hint ends when the receipt
 * is stuck, which marks the tutorial complete.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL_Tutorials;
using Spine.Unity;




public class VegetablesAndFruitsSceneTutorial : TutorialManager
{

    #region fields
    public Transform buttonLibra;
    public Transform socketLibra;
    public Transform librasButtons;


    private Transform _check;

    private FingerTutorial tapLibrasBtn;
    private FingerTutorial tapLibrasSocket;

    private FingerTutorial tapLibrasButtonsCheck;


    private FingerTutorial dragCheck;


    private bool isCompleted;

    private EnumsOfGame.GameMode gameMode;
    #endregion

    #region private Function

    public void Start()
    {
        // Game mode comes from the buffer, defaulting to Easy.
        if (BufferManager.GetVar(BufferManager.Vars.GameMode) != null)
            gameMode = (EnumsOfGame.GameMode)(int)BufferManager.GetVar(BufferManager.Vars.GameMode);
        else
            gameMode = EnumsOfGame.GameMode.Easy;

        Init();
        tapLibrasBtn.Play();
    }

    public void Init()
    {
        // Both hints loop until stopped.
        tapLibrasBtn = new FingerTutorial(new Tap(buttonLibra.position).SetLoops(-1));
        tapLibrasButtonsCheck = new FingerTutorial(new Tap(librasButtons.position).SetLoops(-1));
    }

    public void Copmlate()
    {
        isCompleted = true;
    }

    private void LibraEnabled()
    {
        // Stopping and nulling makes a repeated enable event harmless.
        if (tapLibrasBtn != null)
        {
            tapLibrasBtn.Stop();
            tapLibrasBtn = null;
        }

    }


    private void On_Packaging()
    {
        if (tapLibrasButtonsCheck != null) tapLibrasButtonsCheck.Play();

    }

    private void printerCheck_On_printCheck(Transform check)
    {
        // Only the first printed check starts a hint; later prints are ignored.
        if (_check == null)
        {
            tapLibrasButtonsCheck.Stop();
            tapLibrasButtonsCheck = null;
            _check = check;

            if (gameMode == EnumsOfGame.GameMode.Easy)
                dragCheck = new FingerTutorial(new DragNDrop(_check.position, VegetablesAndFruitsSceneController.Instance.Packege.transform.GetChild(0).position).SetLoops(-1));
            else
                dragCheck = new FingerTutorial(new Tap(_check.position).SetLoops(-1));

            dragCheck.Play();
        }
    }

    private void OnStickCheck()
    {
        // Completion needs the drag or tap hint to be active, so a stuck receipt before any print
        // does nothing.
        if (dragCheck != null)
        {
            dragCheck.Stop();
            dragCheck = null;
            Copmlate();
        }
    }

    #endregion



    #region OnEnable and OnDisable

    public void OnEnable()
    {
        // Registers with the controller, so its Instance must already be set by Awake; each
        // handler is unsubscribed in OnDisable.
        VegetablesAndFruitsSceneController.Instance.AddTutorial(this);
        LibraController.On_Enable += LibraEnabled;
        VegetablesAndFruitsSceneController.On_Packaging += On_Packaging;
        PrinterCheck.On_PrintCheck += printerCheck_On_printCheck;
        VegetablesAndFruitsSceneController.OnStickCheck += OnStickCheck;
    }

    public void OnDisable()
    {
        LibraController.On_Enable -= LibraEnabled;
        VegetablesAndFruitsSceneController.On_Packaging -= On_Packaging;
        PrinterCheck.On_PrintCheck -= printerCheck_On_printCheck;
        VegetablesAndFruitsSceneController.OnStickCheck -= OnStickCheck;
    }

    public override void AddExtraTutorial_Tap(Vector2 position, int id)
    {
        // Shows at most one looping tap per id, tracked in the base-class lists.
        if (!extarTutorialsGO_id.Contains(id))
        {
            var tap = new FingerTutorial(new Tap(position).SetLoops(-1));
            tap.Play();
            extarTutorialsGO_id.Add(id);
            extarTutorials.Add(tap);
        }
    }
    #endregion
}
