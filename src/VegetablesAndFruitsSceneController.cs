/*
 * Runs the fruit and vegetable department. Start builds the tasks, stocks the shelves from parsed
 * JSON, swaps in a buffered trolley and starts George's loop. Each weighing goes Packaging, then
 * PintReceipt. A stuck receipt sends the pack to the trolley and ticks its task, and Release walks
 * to the second counter, or after that to the main scene. The tweens and George's loop share
 * gameState.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using FenveFen;
using System;
using LitJson;
using UnityEngine.SceneManagement;


public class VegetablesAndFruitsSceneController : MonoBehaviour
{
    public static VegetablesAndFruitsSceneController Instance;

    public enum GameStates { Idle, GameProcess, Packaging, PintReceipt, Paste, Transition }

    public GameStates gameState;
    public GameObject goodPrefab;

    /// <summary>
    /// Scratch value reused by InitTaskList; as a struct it is copied on each Add, so the entries
    /// don't share it.
    /// </summary>
    private VegetablesAndFruitsSceneController.StructTask _tmpObj;
    public TaskTable taskTable;
    public List<ShelveController> shelves;
    public TextAsset[] jsonDataShelves;
    /// <summary>
    /// Parsed shelf descriptors, each holding a "type" and a "nameObjects" array, searched by
    /// ResolverType.
    /// </summary>
    private List<JsonData> jsonShelve;
    public List<StructTask> task;

    public List<LibraController> libras;
    public LibraController activeLibra;

    private GameObject _packege;
    public GameObject Packege { get { return _packege; } }

    public GameObject packagePrefab;

    public TrolleyControllerInMeatDepartment trolley;
    public TrolleyController trolleyMain;

    [Header("=== Animations ===")]
    public SkeletonAnimation georg, hippo, dad, cable1, cable2;
    public BadGeorgeInVegatablesDepartaments badJeorge;
    public Sprite spritePack;

    /// <summary>
    /// Passed to badJeorge.Run; 1 at the first counter, 2 after moving to the second.
    /// </summary>
    private int numSocket = 1;
    public Transform players;
    /// <summary>
    /// False until the first transition; picks whether TransitionToNextDepartment walks to the
    /// second counter or leaves the scene.
    /// </summary>
    private bool secondDepartmentActive;
    /// <summary>
    /// Name of the first weighed piece, used to tick the task once the package lands in the
    /// trolley.
    /// </summary>
    private string tmpKey;

    public Transform trolleyPlace;

    #region static action
    public static System.Action On_Packaging;
    public static System.Action OnStickCheck;
    #endregion



    public GameStates GameState
    {
        get { return gameState; }
        set { gameState = value; }
    }

    private TutorialManager tutorial;

    public void AddTutorial(TutorialManager tut) { tutorial = tut; }

    private DG.Tweening.Tween badJeorgeTween;

    private bool georgeIsActive;


    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Linear search by key; an unknown key falls back to the first task, and an empty list throws.
    /// </summary>
    public StructTask GetTaskBykey(string key)
    {
        for (int i = 0; i < task.Count; i++)
            if (task[i].key == key) return task[i];
        return task[0];
    }

    /// <summary>
    /// Random local target for a piece, x in -0.1..0.1 and y in -0.01..0.5, so pieces settle
    /// jittered rather than stacked.
    /// </summary>
    public Vector3 GetPointOfPlace()
    {
        Vector3 VecPos;
        VecPos.x = UnityEngine.Random.Range(-0.1f, 0.1f);
        VecPos.y = UnityEngine.Random.Range(-0.01f, 0.5f);
        VecPos.z = 0;
        return VecPos;
    }

    public LibraController GetActiveLibra { get { return activeLibra; } }

    /// <summary>
    /// Expects at least one piece, since the key comes from pieces[0]; spawns the package five
    /// units above the active libra.
    /// </summary>
    public void Packaging(List<GoodController> pieces)
    {

        gameState = GameStates.Packaging;
        _packege = Instantiate(packagePrefab, activeLibra.transform.position + Vector3.up * 5, Quaternion.identity) as GameObject;

        tmpKey = pieces[0].name;

        On_Packaging();

        for (int i = 0; i < pieces.Count; i++) pieces[i].transform.DOLocalMove(GetPointOfPlace(), 0.5f).SetEase(Ease.Unset);

        AudioController.PlaySound("Zvyk zaleta");


        // The package lands about 0.6 s in (0.3 s delay, 0.1 s interval, 0.2 s drop), after the
        // pieces' 0.5 s moves end.
        DOTween.Sequence()
            .AppendInterval(0.1f)
            .Append(_packege.transform.DOMoveY(GetActiveLibra.transform.position.y + 0.45f, 0.2f))
            .SetDelay(0.3f).SetEase(Ease.InSine)
            .OnComplete(() =>
            {
                gameState = GameStates.PintReceipt;
                for (int i = 0; i < pieces.Count; i++) Destroy(pieces[i].gameObject);
            });
    }





    /// <summary>
    /// Copies the department's tasks, keying each by its sprite name; ResolverType and PutAmark
    /// match those keys against JSON names and piece names.
    /// </summary>
    private void InitTaskList()
    {
        task = new List<StructTask>();

        var listTask = new List<GameTaskController.StructTask>();
        listTask = GameTaskController.Instance.GetTaskByDepartment<GameTaskController.StructTask>(EnumsOfGame.Department.FruitAndVegetable);

        for (int i = 0; i < listTask.Count; i++)
        {
            _tmpObj.key = listTask[i].sprite.name;
            _tmpObj.sprite = listTask[i].sprite;
            _tmpObj.count = listTask[i].count;
            task.Add(_tmpObj);
        }
    }

    /// <summary>
    /// A trolley buffered by an earlier scene replaces the scene's own one under trolleyPlace at
    /// 0.8 scale; otherwise the scene trolley stays.
    /// </summary>
    private void TrolleyInit()
    {
        GameObject g = (GameObject)BufferGameObjects.Instance.GetObject(BufferGameObjects.SaveObjects.trolley);
        if (g != null)
        {
            Destroy(trolley.gameObject);// удалить тележку мульсов
            trolley = Instantiate(g, trolleyPlace).GetComponent<TrolleyControllerInMeatDepartment>();
            trolleyMain = trolley.gameObject.GetComponent<TrolleyController>();
            trolley.gameObject.SetActive(true);
            trolley.transform.localPosition = Vector2.zero;
            trolley.transform.localScale = Vector2.one * 0.8f;
        }

    }

    void Start()
    {

        AudioController.PlayMusic("Loop 16 song");
        georgeIsActive = true;
        if (BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive) != null)
            georgeIsActive = (bool)BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive);

        if (georgeIsActive)
        {
            georg.gameObject.SetActive(true);
            BadJeorgeActivate(10f);
        }
        else georg.gameObject.SetActive(false);


        // Order matters: tasks must exist before shelves are stocked and the table filled, and
        // activeLibra must be set before the tutorial is handed to it.
        activeLibra = libras[0];
        jsonShelve = new List<JsonData>();
        for (int i = 0; i < jsonDataShelves.Length; i++)
            jsonShelve.Add(JsonMapper.ToObject(jsonDataShelves[i].text));

        InitTaskList();

        LocateShelvesRandomly(task);
        taskTable.Init(task);

        gameState = GameStates.GameProcess;
        TrolleyInit();
        activeLibra.AddTutorial(tutorial);
    }

    private void BadJeorgeActivate(float delay)
    {
        TweenCallback cbck = () =>
        {
            // The loop keeps firing until the scene is left but is skipped while the shopper is
            // walking between counters.
            if (gameState != GameStates.Transition) badJeorge.Run(activeLibra, numSocket);
        };
        // Loops forever, firing every delay seconds (10 s from Start); the handle is kept so the
        // loop can be killed before leaving the scene.
        badJeorgeTween = DOVirtual.DelayedCall(delay, cbck).SetLoops(-1);

    }



    public void OnEnable()
    {
        Check.OnEndStickedReceipt += OnEndStickedReceipt;
    }
    public void OnDisable()
    {
        Check.OnEndStickedReceipt -= OnEndStickedReceipt;
    }


    private void PackageMoveToTrolley(GoodController package)
    {
        trolley.AddPackage(package.gameObject);
        trolleyMain.AddExtraGoods(package, "player");
        AudioController.PlaySound("Throw");

        // After 0.3 s the pack slides 0.2 s to the trolley's x, then shrinks and bounces onto the
        // trolley place; only on landing are the task ticked and Release called.
        DOTween.Sequence().Append(package.transform.DOMoveX(trolley.transform.position.x, 0.2f)).SetDelay(0.3f).SetEase(Ease.OutSine)
                  .OnComplete(() =>
                  {
                      package.transform.DOScale(Vector2.one * 0.8f, 0.5f);

                      DOTween.Sequence().Append(package.transform.DOMoveY(trolley.GetPlace.position.y + 0.5f, 0.5f)).SetEase(Ease.OutBounce)
                          .OnComplete(() =>
                          {
                              AudioController.PlaySound("GoodHitsTheTrolley");

                              taskTable.PutAmark(tmpKey);
                              Release();

                          });
                  });
    }

    #region FSM
    private void Release()
    {
        // Transition makes George's loop skip its runs until the next counter is ready.
        gameState = GameStates.Transition;
        _packege = null; // просто зануляем инфу об упаковке

        activeLibra.Release();
        TransitionToNextDepartment();
    }


    private void TransitionToNextDepartment()
    {
        // First call: walk to x -9 over 5 s, then pan the camera to x 30 while walking to 4.5; one
        // second later the second libra is active.
        if (!secondDepartmentActive)// если второго отдела нет
        {
            secondDepartmentActive = true;

            dad.state.SetAnimation(0, "WalkIndepartment", true);
            hippo.state.SetAnimation(0, "Walk", true);
            numSocket++;
            players.DOMoveX(-9, 5).SetEase(Ease.InOutQuad).OnComplete(() =>
            {

                Camera.main.transform.DOMoveX(30, 5).SetEase(Ease.InExpo);
                players.DOMoveX(4.5f, 5).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    dad.state.SetAnimation(0, "IdleLong1", true);
                    hippo.state.SetAnimation(0, "IdleLong1", true);

                    var cbck = new TweenCallback(() =>
                    {
                        activeLibra = libras[1];
                        activeLibra.AddTutorial(tutorial);
                        gameState = GameStates.GameProcess;
                        secondDepartmentActive = true;
                        badJeorge.NumCableDisabled = 0;
                    });
                    DOVirtual.DelayedCall(1, cbck);


                });

            });
        }
        else
        {

            // Second call: after 2 s the players walk to x 40 over 7 s, then the scene switches.
            TweenCallback cbck = () =>
            {
                dad.state.SetAnimation(0, "WalkIndepartment", true);
                hippo.state.SetAnimation(0, "Walk", true);
                players.DOMoveX(40, 7).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    // The George loop is killed, and the trolley is stored before the scene switch
                    // so the next scene can rebuild it.
                    badJeorgeTween.Kill();
                    BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, trolley.gameObject);
                    SceneLoader.Instance.SwitchToScene(Scenes.MainDepartmentScene);
                });
            };
            DOVirtual.DelayedCall(2f, cbck);


        }
    }
    #endregion

    void OnEndStickedReceipt(GoodController goods)
    {
        // Turns the weighed goods into a pack and hides its first child before sending it to the
        // trolley; OnStickCheck lets the tutorial finish.
        goods.spriteRenderer.sprite = spritePack;
        goods.transform.GetChild(0).gameObject.SetActive(false);
        PackageMoveToTrolley(goods);

        OnStickCheck();
    }

    void Update()
    {

    }
    /// <summary>
    /// Returns the type of the first descriptor whose nameObjects list contains the name, or an
    /// empty string when none does.
    /// </summary>
    string ResolverType(string nameObject)
    {
        for (int i = 0; i < jsonShelve.Count; i++)
            for (int j = 0; j < jsonShelve[i]["nameObjects"].Count; j++)
                if (jsonShelve[i]["nameObjects"][j].ToString() == nameObject) return jsonShelve[i]["type"].ToString();
        return string.Empty;
    }

    /// <summary>
    /// Stocks the first count shelves, or all when count is 0: each gets the task keys whose
    /// resolved type equals its GameObject name, or an empty list without tasks.
    /// </summary>
    private void LocateShelvesRandomly(List<StructTask> taskLoc = null, int count = 0)
    {
        int lenght = shelves.Count;
        if (count != 0) lenght = count;

        int[] indexes = new int[lenght];

        indexes = Utils.Shuffle(indexes);


        for (int i = 0; i < lenght; i++)
        {
            ShelveController shelve = shelves[i];
            List<string> types = new List<string>();
            if (taskLoc != null)
            {

                // выбираем по типу полки
                for (int j = 0; j < taskLoc.Count; j++)
                    if (ResolverType(taskLoc[j].key) == shelve.gameObject.name) types.Add(taskLoc[j].key);

            }
            shelve.locateGoods(types);
            types.Clear();

        }
    }

    /// <summary>
    /// One shopping-list entry, keyed by the good's sprite name, with the wanted count.
    /// </summary>
    [System.Serializable]
    public struct StructTask
    {
        public string key;
        public Sprite sprite;
        public int count;
        public bool isCompleted;
    }
}
