/*
 * Runs the cheese-and-meat slicing scene from start to scene exit. Start builds the task list from
 * the department's tasks, hands it to the task table, and either restores a saved trolley or fills
 * a new one with one product per task. A product sent to the slicer is cut through the slicer's
 * static OnSlice event, and each piece flies to the scale. Packaging drops a package in, gathers
 * the pieces and destroys them; a stuck receipt then turns it into a finished good that flies to
 * the trolley and releases slicer, scale and package. On_Packaging and OnStickCheck report these
 * steps to listeners such as the tutorial.
 */
using DG.Tweening;
using FenveFen;
using Spine.Unity;
using UnityEngine;

public class SceneSlicingController : MeatAndCheeseLoacationController
{
    /// <summary>
    /// Assigned in Awake; the tutorial reads the current package through it.
    /// </summary>
    public static SceneSlicingController Instance;
    /// <summary>
    /// Invoked from Packaging and OnEndStickedReceipt; the tutorial subscribes to both to move its
    /// finger hints.
    /// </summary>
    public static System.Action On_Packaging, OnStickCheck;

    /// <summary>
    /// Only Packaging and StickingReceipt are assigned in this class; Start is just the initial
    /// value.
    /// </summary>
    public enum GameStates { Start, Idle, Packaging, Slicing, StickingReceipt };

    [Header("=== Animations ===")]
    public SkeletonAnimation georg;
    public SkeletonAnimation hippo, dad;
    public GameObject prefabProduct, prefabPiece;
    public BadJeorgeController badJeorge;

    [Header("=== Aparats ===")]
    public GameStates gameState = GameStates.Start;
    public SlicerController slicer;
    public LibraController libra;

    [Header("=== Parts ===")]
    public GameObject packagePrefab;
    public Transform bucket;
    public Sprite spritePack;

    /// <summary>
    /// Delay in seconds between bad George runs; Start sets it to 10.
    /// </summary>
    int _timeActivateGeorge;

    /// <summary>
    /// Created by Packaging, handed out by GetSelectPuckage and cleared by Release.
    /// </summary>
    GameObject _packege;
    /// <summary>
    /// Scratch value that InitTaskList fills field by field before each Add.
    /// </summary>
    StructTask _tmpObj;
    /// <summary>
    /// Looping delayed call from BadJeorgeActivate; it is killed before every scene switch so it
    /// stops firing.
    /// </summary>
    Tween badJeorgeTween;

    /// <summary>
    /// Defaults to true in Start when BufferManager holds no stored value.
    /// </summary>
    bool georgeIsActive;

    public GameStates GameState { get { return gameState; } set { gameState = value; } }

    public void Awake()
    {
        Instance = this;
    }

    public SlicePlaygroundTutorial Tutorial { get { return tutorial; } }

    public SlicePlaygroundTutorial tutorial;

    public GameObject GetSelectPuckage()
    {
        return _packege;
    }

    /// <summary>
    /// Two-stage flight: the piece rises to 1.5 units above the bucket in 0.5 s, gets sort order
    /// 25, then drops into the bucket with InBack in 0.3 s and is destroyed.
    /// </summary>
    public void PieceGoBucket(Piece piece)
    {
        piece.transform.DOMove(bucket.position + Vector3.up * 1.5f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            piece.SetOrder(25);
            piece.transform.DOMove(bucket.position, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                Destroy(piece.gameObject);
            });
        });
    }

    #region AccessToProperty
    public SlicerController Slicer { get { return slicer; } }
    public LibraController Libra { get { return libra; } }
    #endregion

    #region Trolley
    /// <summary>
    /// Creates one product per task entry, whatever its count, and passes the loop index to Init.
    /// Integer Random.Range excludes its maximum, so the Z angle is 0 to 358 degrees.
    /// </summary>
    public void TrolleyFilling()
    {
        GameObject tmp;
        Product product;

        for (int i = 0; i < task.Count; i++)
        {
            tmp = Instantiate(prefabProduct, trolley.GetPlace.position, Quaternion.identity) as GameObject;
            tmp.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0, 359));
            product = tmp.GetComponent<Product>();
            product.Init(GetSpriteByIdForTRolley(task[i].ID, task[i].type), task[i].ID, task[i].type, i);
            trolley.AddProduct(product);
        }
    }
    #endregion

    /// <summary>
    /// Does nothing while the slicer is busy or the product is null. It clears the StopActivity
    /// flag that Packaging sets, registers the product and then moves it onto the place point.
    /// </summary>
    public void MoveProductToSlice(Product product)
    {
        if (!slicer.Busy())
        {
            if (product != null)
            {
                slicer.StopActivity = false;
                slicer.AddSliceObject(product);
                product.MoveTo(slicer.GetPlacePoint.position, slicer.GetPlacePoint);
            }
        }
    }

    /// <summary>
    /// Gives x in [-0.1, 0.1] and y in [-0.01, 0.5] with z = 0. Packaging uses it as a DOLocalMove
    /// target, so the offset is relative to each piece's parent.
    /// </summary>
    public Vector3 GetPointOfPlace()
    {
        Vector3 vec;
        vec.x = Random.Range(-0.1f, 0.1f);
        vec.y = Random.Range(-0.01f, 0.5f);
        vec.z = 0;

        return vec;
    }

    #region AnimationManaged
    /// <summary>
    /// Dad and the trolley both move 25 units right over 5 s with InSine after 0.5 s, so they leave
    /// together. Hippo instead walks to absolute x = 15 over 7 s. Only the trolley's completion
    /// saves state and loads the scene.
    /// </summary>
    public void EndAnimaion()
    {
        float shiftAmount = 25;
        float time = 5f;
        Ease easeMode = Ease.InSine;

        dad.state.SetAnimation(0, "WalkIndepartment", true);
        dad.transform.DOMoveX(dad.transform.position.x + shiftAmount, time).SetEase(easeMode).SetDelay(0.5f);

        hippo.state.SetAnimation(0, "Walk", true);
        hippo.transform.DOMoveX(15, 7f);

        trolley.transform.DOMoveX(trolley.transform.position.x + shiftAmount, time).SetEase(easeMode).SetDelay(0.5f).OnComplete(() =>
        {
            badJeorgeTween.Kill();
            // The trolley is stored in BufferGameObjects so a later load can rebuild it, as
            // TrolleyInit does here.
            BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, trolley.gameObject);

            SceneLoader.Instance.SwitchToScene(Scenes.MainDepartmentScene,SceneLoader.TransitionMethod.Default,-1,UnityEngine.SceneManagement.LoadSceneMode.Single);
        });
    }

    /// <summary>
    /// Marks the task table, records the task with TaskCompleted, and then starts the exit
    /// animation once CheckForCompletionTasks returns true.
    /// </summary>
    public void AddPackagInTrolley(int Id, EnumsOfGame.TypeProduct type)
    {
        taskTable.PutAmark(Id, type);
        TaskCompleted(Id, type);

        if (CheckForCompletionTasks())
        {
            EndAnimaion();
        }
    }

    /// <summary>
    /// Timeline: each piece moves to a random local offset over 0.5 s. The package waits 0.3 s and
    /// then falls from y = 9 to y = 1.3 over 0.5 s, so it lands at 0.8 s. Only then does the state
    /// become StickingReceipt and the pieces are destroyed.
    /// </summary>
    public void Packaging(System.Collections.Generic.List<Piece> pieces)
    {
        gameState = GameStates.Packaging;
        _packege = Instantiate(packagePrefab, new Vector2(4.6f, 9f), Quaternion.identity) as GameObject;
        slicer.StopActivity = true;

        On_Packaging();
            
        for (int i = 0; i < pieces.Count; i++)
        {
            pieces[i].transform.DOLocalMove(GetPointOfPlace(), 0.5f);
        }

        _packege.transform.DOMoveY(1.3f, 0.5f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            AudioController.PlaySound("Zvyk zaleta");
            gameState = GameStates.StickingReceipt;

            for (int i = 0; i < pieces.Count; i++)
            {
                Destroy(pieces[i].gameObject);
            }
        });
    }
    #endregion

    #region Initialize
    /// <summary>
    /// Each CheeseAndMeat task is converted by mapping its sprite to an ID with GetIdBySprite; its
    /// type and count are copied over.
    /// </summary>
    void InitTaskList()
    {
        task = new System.Collections.Generic.List<StructTask>();
        System.Collections.Generic.List<GameTaskController.StructTask> newTask = GameTaskController.Instance.GetTaskByDepartment<GameTaskController.StructTask>(EnumsOfGame.Department.CheeseAndMeat);

        for (int i = 0; i < newTask.Count; i++)
        {
            _tmpObj.ID = GetIdBySprite(newTask[i].sprite, newTask[i].type);
            _tmpObj.type = newTask[i].type;
            _tmpObj.count = newTask[i].count;
            task.Add(_tmpObj);
        }
    }

    /// <summary>
    /// A saved trolley replaces the scene's trolley. The copy is parented to trolleyPlace, set at
    /// local origin with scale 0.8 and activated, and it is not filled again. Without a saved
    /// trolley, a fresh one is filled from the task list.
    /// </summary>
    void TrolleyInit()
    {
        GameObject tmp = BufferGameObjects.Instance.GetObject(BufferGameObjects.SaveObjects.trolley);

        if (tmp != null)
        {
            Destroy(trolley.gameObject);
            trolley = Instantiate(tmp, trolleyPlace).GetComponent<TrolleyControllerInMeatDepartment>();
            trolleyMain = trolley.gameObject.GetComponent<TrolleyController>();
            trolley.gameObject.SetActive(true);
            trolley.transform.localPosition = Vector2.zero;
            trolley.transform.localScale = Vector2.one * 0.8f;
        }
        else
        {
            TrolleyFilling();
        }
    }
    #endregion

    void Start()
    {
        AudioController.PlayMusic("Loop 25 song");
        _timeActivateGeorge = 10;
        georgeIsActive = true;

        if (BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive) != null)
        {
            georgeIsActive = (bool)BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive);
        }

        if (georgeIsActive)
        {
            georg.gameObject.SetActive(true);
            BadJeorgeActivate(_timeActivateGeorge);
        }
        else
        {
            georg.gameObject.SetActive(false);
        }

        // InitTaskList must run before taskTable.Init and TrolleyInit, because both read the task
        // list.
        libra.AddTutorial(tutorial);
        slicer.AddTutorial(tutorial);
        InitTaskList();
        taskTable.Init(this.task, this);
        TrolleyInit();
    }

    /// <summary>
    /// The true argument makes the call ignore time scale, and SetLoops(-1) repeats it every delay
    /// seconds. Integer Random.Range(1, 3) gives 1 or 2.
    /// </summary>
    void BadJeorgeActivate(float delay)
    {
        DG.Tweening.TweenCallback action = () => 
        {
            int num = Random.Range(1, 3);
            badJeorge.Run(num);
        };

        badJeorgeTween = DOVirtual.DelayedCall(delay, action, true).SetLoops(-1);
    }

    void Update ()
    {

	}

    #region Events
    /// <summary>
    /// Ignored unless the scale is enabled and its cable connected. The piece gets a sprite chosen
    /// by slice size, spawns at the saw, flies to scale point 0 in 0.5 s and is added to the scale
    /// on arrival.
    /// </summary>
    void OnSlice(Product product, int size)
    {
        if (libra.IsEnabled && libra.CableIsEnable)
        {
            AudioController.PlaySound("slicing");
            Sprite tmpSprite = GetSpriteBySizeOfSlice(product.GetId, product.GetTypeProduct,size);            
            GameObject piece = Instantiate(prefabPiece, slicer.GetSawPoint.position, Quaternion.identity) as GameObject;
            piece.GetComponent<Piece>().Init(size, tmpSprite);

            piece.transform.DOMove(libra.GetPointOfPlace(0), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                AudioController.PlaySound("put");
                libra.AddPiece(piece.GetComponent<Piece>());
            });
        }
    }
    #endregion

    /// <summary>
    /// Resets for the next product once a package has settled in the trolley.
    /// </summary>
    void Release()
    {
        _packege = null;
        slicer.Release();
        libra.Release();
    }

    /// <summary>
    /// The package is registered with both trolley components before it moves. After a 0.3 s delay
    /// it slides to the trolley's x in 0.2 s. It then shrinks to 0.8 and drops to 0.5 above the
    /// place with InBack, and Release runs when it lands.
    /// </summary>
    void PackageMoveToTrolley(GoodController package)
    {
        trolley.AddPackage(package.gameObject);
        trolleyMain.AddExtraGoods(package,"player");

        package.transform.DOMoveX(trolley.transform.position.x, 0.2f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            package.transform.DOScale(Vector2.one * 0.8f, 0.5f);
            AudioController.PlaySound("Zvyk zaleta");
            package.transform.DOMoveY(trolley.GetPlace.position.y + 0.5f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                Release();
            });
        });
    }

    #region PlayMode
    public void OnEnable()
    {
        // Every subscription here is removed in OnDisable, so handlers do not outlive the
        // component.
        SlicerController.OnSlice += OnSlice;
        LibraController.OnWeighed += LibraController_OnWeighed;
        Check.OnEndStickedReceipt += OnEndStickedReceipt;
    }

    /// <summary>
    /// Swaps in the pack sprite and hides the first child. The task is completed from the product
    /// still on the slicer, so this must run before Release clears the slicer.
    /// </summary>
    void OnEndStickedReceipt(GoodController goods)
    {
        goods.spriteRenderer.sprite = spritePack;
        goods.transform.GetChild(0).gameObject.SetActive(false);
        TaskCompleted(slicer.GetObjectSlicing.GetId, slicer.GetObjectSlicing.GetTypeProduct);
        PackageMoveToTrolley(goods);
        OnStickCheck();
    }

    void LibraController_OnWeighed(Piece lastPiese, int allSize)
    {
    }

    public void OnDisable()
    {
        SlicerController.OnSlice -= OnSlice;
        Check.OnEndStickedReceipt -= OnEndStickedReceipt;
        LibraController.OnWeighed -= LibraController_OnWeighed;
    }
    #endregion

    /// <summary>
    /// Same save and scene switch as the end of EndAnimaion, but without the walk-off.
    /// </summary>
    void OnQuit()
    {
        badJeorgeTween.Kill();
        BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, trolley.gameObject);
        SceneLoader.Instance.SwitchToScene(Scenes.MainDepartmentScene, SceneLoader.TransitionMethod.Default,-1,UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
}
