/*
 * Runs the main shopping-aisle scene as a per-frame state machine over gameState. Start reads
 * buffered scene variables to pick the department the player came from and parses the shelf JSON.
 * Init then builds the task goods, shelves, departments and checkout, placing each one at the
 * running lastShelvePosition offset. While Playing, Update scrolls the shop, lets George grab
 * goods, moves the progress marker and may hand over to the next department scene. ShowingTask and
 * ShowingResult run chained tween sequences guarded by started and completed flags, and payment,
 * receipt, results, present and GoHome follow one another through tween and event callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenveFen;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.SceneManagement;

/// <summary>
/// Awake stores this component in the static Instance, so the last instance to wake is the one
/// other code reaches.
/// </summary>
public class PlaygroundController : MonoBehaviour {
    /// <summary>
    /// Update has work only in Playing, ShowingTask and ShowingResult; every other value, including
    /// PlayingOpenUi and CheckOut which have no case, leaves the frame idle.
    /// </summary>
    public enum GameStates {
        Idle,
        ShowingTask,
        Playing,
        PlayingOpenUi,
        Paused,
        GameOver,
        CheckOut,
        ShowingResult,
        CheckOutAnimatoin,
        Paying,
    }

    /// <summary>
    /// SwitchPayMethod compares its string argument with these names through ToString, so a caller
    /// must pass exactly "cash" or "terminal".
    /// </summary>
    public enum PayMethods {
        terminal,
        cash,
    }

    public enum Players {
        Hippo,
        George,
        Dad,
    }

    public enum fullTrolleyAction {
        PopOutFirst,
        PutBack,
    }

    /// <summary>
    /// DefrostWorld and ClikListTask read their goods lists through this static rather than through
    /// this.
    /// </summary>
    public static PlaygroundController Instance;
    public static Action OnFirsGameComplete;

    #region TaskObjects
    
    [Header("=================== Task Objects===")]
    public int[] numbersGroupInTask;
    /// <summary>
    /// Names of the task goods, taken from sprite names in CreateTaskList; LocateShelves uses them
    /// to decide which shelf receives which good, and GetTask and TaskGoodsList both return this
    /// same list.
    /// </summary>
    public List<string> task;
    /// <summary>
    /// Filled from taskPlaceholderGroup's children in CreateTaskList; slot i holds task good i, so
    /// the group needs at least as many children as there are task sprites.
    /// </summary>
    List<GameObject> taskGoodsPlaceholdersList = new List<GameObject>();
    public GameObject taskPlaceholderGroup;
    public GameObject taskPapreListPlaceholderGroup;
    public GameObject taskPapreListCrossesGroup;
    public GameObject taskPapreListDashesGroup;
    public GameObject taskPapreListQuestionMarkGroup;
    public GameObject taskPaperListGameobject;
    public GameObject taskMomGameobject;
    public List<GameObject> taskDashesList;
    /// <summary>
    /// Filled from group children in InitTaskScene; index i lines up with taskGoodsList[i].
    /// </summary>
    public List<GameObject> taskPapreListPlaceholders;
    /// <summary>
    /// ShowResult uses indices 0 to 5 here, the sixth for the extra non-task good, so the crosses
    /// group needs six children when that extra good appears.
    /// </summary>
    public List<GameObject> taskPapreListCrosses;
    /// <summary>
    /// ShowResult scales indices 0 to 4 for task goods found in the trolley.
    /// </summary>
    public List<GameObject> taskPapreListDashes;
    /// <summary>
    /// Writing next to each task good; ShowTask pops indices 0 to 4 one after another.
    /// </summary>
    public List<GameObject> taskPapreListWritings;
    public List<GameObject> taskPapreListQuestionMarks;
    
    #endregion
    
    #region Shelfs
    
    [Header("=================== Shelves ===")] 
    public TextAsset[] jsonDataShelves;
    private List<JsonData> jsonShelve;
    public GameObject shelvesGroup;
    /// <summary>
    /// Appended by LocateShelves in placement order, so the fixed indices in dadTaskIndex and
    /// georgeTaskIndex depend on the shelf layout built by CreatShelves.
    /// </summary>
    public List<ShelveController> shelves;
    
    #endregion
    
    #region UIList
   
    [Header("=================== UI list ===")] 
    public MamList mamList;

    #endregion

    #region Personages Controllers
    
    [Header("=================== Personage Controllers ===")]
    public CharactersAnimatorController dadController;
    public CharactersAnimatorController georgeController;
    public CharactersAnimatorController peppaController;
    public CharactersAnimatorController momController;
    /// <summary>
    /// Checkout mom; GoHomeAnimation mirrors her on x and walks her off with the players.
    /// </summary>
    public CharactersAnimatorController momControllerOfKasa;
    public George georgeInTrolley;
    /// <summary>
    /// Index 3 has its Animator turned off in UpdateCameraMovement and InitResult; TrolleyInit
    /// swaps the last entry for the restored trolley's Animator.
    /// </summary>
    public List<Animator> playersAnimators;
    
    #endregion
    
    #region Personages Transforms
    
    [Header("=================== Personage Transforms ===")]
    public Transform dadTranasform;
    public Transform georgeTranasform;
    public Transform peppaTranasform;
    public Transform MomTransform;
    /// <summary>
    /// LocateCheckOut moves it to the running offset after every shelf and department is placed.
    /// </summary>
    public Transform checkoutTranasform;
    
    #endregion

    #region Prefabs

    [Header("=================== Prefabs ===")]
    public GameObject goodPrefab;
    /// <summary>
    /// LocateShelves matches an instance's name against ResolverType(name) + "(Clone)", so prefab
    /// names must equal the JSON "type" values.
    /// </summary>
    public List<GameObject> shelvesPrefabs;

    #endregion

    #region GameObjects

    [Header("=================== Game Obgects in playground ===")]
    public GameObject present;
    public GameObject ShoppingGame;
    public GameObject shop;
    public GameObject playersGroup;
    public GameObject resultPapreListPlaceholderGroup;
    /// <summary>
    /// Parent and spawn point for the trolley that TrolleyInit restores from BufferGameObjects.
    /// </summary>
    public Transform trolleyParent;
    public Animator GameScaleAnimator;
    /// <summary>
    /// Moved to one unit before the running offset after each shelf; its distance to the players
    /// stops the scrolling in UpdateCameraMovement and drives UpdateGameScale.
    /// </summary>
    public Transform gameBounds;
    /// <summary>
    /// Replaced by the instance AddDepartament creates; GoToCheckOut and
    /// CheckTheDistanceToDepartment read its x.
    /// </summary>
    public Transform meatDepartament;
    public Transform fruitDepartament;
    public GameObject meatDepartamenPrefab;
    public GameObject fruitDepartamenPrefab;
    /// <summary>
    /// Cleared in Start; IsBillOnThePlate tests membership with Equals.
    /// </summary>
    public List<MoneyController> moneyOnThePlate;
    public List<GameObject> resultPapreListPlaceholders;
    public ResulttList georgeList;
    public ResulttList hippoList;
    /// <summary>
    /// Replaced by TrolleyInit when the scene is entered from another department.
    /// </summary>
    public TrolleyController trolley;
    public SpriteRenderer payingPayedAndPriceBG;
    public CashRegisterController cashRegister;
    public TerminalManager terminal;
    public PaymentController payment;
    
    #endregion

    #region Goods
    
    [Header("=================== Goods ===")]
    public List<GoodController> allGoodsList;
    /// <summary>
    /// DefrostWorld first strips null entries, then sends goods not sitting in a
    /// "placeholder"-tagged parent back to their shelf.
    /// </summary>
    public List<GoodController> animatedObjects;
    /// <summary>
    /// One GoodController per task sprite from CreateTaskList; InitResult may append one extra
    /// non-task good from the trolley, which ShowResult detects as Count == 6.
    /// </summary>
    public List<GoodController> taskGoodsList;
    
    #endregion

    #region UIElements

    [Header("=================== UI Elements ===")]
    public GameObject playerGUI;
    public GameObject taskGUI;
    public GameObject taskGUIBackground;
    public GameObject backGroundBound;
    public GameObject trolleyUIBackground;
    public GameObject speedUpButton;
    public GameObject speedDownButton;
    public RectTransform GoToCheckOutbutton;
    public RectTransform switchPanelGeorge;
    public GameObject fullGui;
    public GameObject finalGui;
    public GameObject finalMenuBtn;
    public GameObject scaleUIGameObject;
    public GameObject scalePeppa;
    public fullTrolleyAction TrolleyControl;
    /// <summary>
    /// Kept at scale 0 by InitGUI; ShowTableSwitchPayMethod scales it to 1 and SwitchPayMethod back
    /// to 0.
    /// </summary>
    public Transform tableSwitchPayMethod;

    #endregion

    #region Plugins

    [Header("=================== Plugins ===")]
    public MainDepartmentTutorialController tutorial;

    public MainDepartmentTutorialController Tutorial {
        get {
            return tutorial;
        }
    }

    #endregion    

    #region parameters

    /// <summary>
    /// Set to 0 on a fresh start from Road or to the restored trolley's count otherwise;
    /// CheckIfTaskComplete shows the checkout button only when it equals 5.
    /// </summary>
    public int TaskGoodsInTrolleyCount { get; set; }
    public List<string> GetTask {
        get {
            return task;
        }
    }

    /// <summary>
    /// Reset to 0 by InitGUI.
    /// </summary>
    public int price;
    public bool isTouchEnabled { get; set; }
    /// <summary>
    /// World units per second the shop scrolls left in UpdateCameraMovement; Start and GoToCheckOut
    /// set 2 and CheckTheDistanceToDepartment tweens it to 0.
    /// </summary>
    public float gameSpeed { get; set; }
    /// <summary>
    /// Chosen in Start from the previous scene; selects the shelf layout in CreatShelves and the
    /// target department in CheckTheDistanceToDepartment.
    /// </summary>
    public EnumsOfGame.Department pastDepartament;
    public GameStates gameState { get; set; }
    /// <summary>
    /// Start calls ShowSwitchJeorge(false), which sets this to true; CreateGeorgeList stores picks
    /// only when it is true, and StartGame plays its two clips only when it is false.
    /// </summary>
    public bool georgeIsBadBoy;
    public List<string> TaskGoodsList {
        get {
            return task;
        }
    }

    public bool isCheckOutButtonAppeared { get; set; }
    public bool isCheckOutButtonPressed { get; set; }
    public bool isNewBillCreated { get; set; }

    public bool devMode;

    /// <summary>
    /// Read from BufferManager in Start, defaulting to true when unset; gates CreateGeorgeList in
    /// Init and all of UpdateGeorge.
    /// </summary>
    bool georgeIsActive;
    int countOfGameProcesses;
    int countOfOpenGame;
    /// <summary>
    /// Zeroed in Start and raised by ShowResult(personage, ...) for each trolley good whose name is
    /// on the task; MomEndSays acts once it reaches 5.
    /// </summary>
    int countObjectOfTask;
    int shelvesNumber;

    #endregion

    #region Methods

    public enum ShelveTypes {
        Garden,
        Bottles,
        Toys,
        Shoes,
        Other,
        Fruits,
        Vegetable
    }
    
    public enum TypeShelve {
        doesNotContain, 
        containsTaskObjects, 
        randm
    }
    
    /// <summary>
    /// Positions in shelves that CreateDadList reads, so shelves must hold at least 13 entries
    /// before it runs.
    /// </summary>
    int[] dadTaskIndex = new int[]{3, 7, 12};
    /// <summary>
    /// Positions in shelves that CreateGeorgeList reads, so shelves must hold at least 10 entries;
    /// ascending order keeps picks in aisle order.
    /// </summary>
    int[] georgeTaskIndex = new int[]{2, 5, 6, 8, 9};

    /// <summary>
    /// UpdateDad pops the head when it has been destroyed or when dad is within 3 units of it on x.
    /// </summary>
    List<GoodController> dadTaskList = new List<GoodController>();
    /// <summary>
    /// Consumed head first by UpdateGeorge, one good at a time, so its order must follow the aisle.
    /// </summary>
    List<GoodController> georgeTaskList = new List<GoodController>();

    bool tableShowed;
    
    /// <summary>
    /// Lets ClickGood release the current audio on the first good click only.
    /// </summary>
    bool firstAction = false;

    void Awake() {
        Instance = this;
    }

    public GameStates GetGameState {
        get {
            return gameState;
        }
    }

    public TrolleyController Trolley {
        get {
            return trolley;
        }
    }

    public Transform GetTrnasformDad {
        get {
            return dadController.transform;
        }
    }

    public bool GetGeorgeIsBadBoy {
        get { return georgeIsBadBoy; }
    }

    /// <summary>
    /// Write-only counterpart to GetGeorgeIsBadBoy.
    /// </summary>
    public bool SetGeorgeBad {
        set { georgeIsBadBoy = value; }
    }

    public CashRegisterController CashRegister {
        get {
            return cashRegister;
        }
    }

    #endregion

    /// <summary>
    /// Each call below advances lastShelvePosition, so the order of calls is the left-to-right
    /// order in the aisle. From Road: six shelf batches (each holding every prefab once, shuffled),
    /// with task goods on the fourth and sixth, then the meat department, one shelf and the fruit
    /// department. From CheeseAndMeat: meat department, one shelf, fruit department, one shelf.
    /// From FruitAndVegetable: fruit department and one shelf.
    /// </summary>
    void CreatShelves(EnumsOfGame.Department pastDep) {
        if (pastDep == EnumsOfGame.Department.Road) {
            LocateShelves(null, false, 0);
            LocateShelves(null, true, 0);
            LocateShelves(null, false, 0);
            LocateShelves(task, true, 0);
            LocateShelves(null, false, 0);
            LocateShelves(task, false, 0);
            AddDepartament(EnumsOfGame.Department.CheeseAndMeat);
            // count 1 builds a one-entry index array holding 0, so these single shelves always use
            // shelvesPrefabs[0].
            LocateShelves(null, true, 1);
            AddDepartament(EnumsOfGame.Department.FruitAndVegetable);
        }

        if (pastDep == EnumsOfGame.Department.CheeseAndMeat) {
            AddDepartament(EnumsOfGame.Department.CheeseAndMeat);
            LocateShelves(null, true, 1);
            AddDepartament(EnumsOfGame.Department.FruitAndVegetable);
            LocateShelves(null, true, 1);
        }

        if (pastDep == EnumsOfGame.Department.FruitAndVegetable) {
            AddDepartament(EnumsOfGame.Department.FruitAndVegetable);
            LocateShelves(null, true, 1);
        }
    }

    /// <summary>
    /// Stops the tutorial's tap-the-trolley hint before passing the good to the cash register; a
    /// null good returns false and leaves the hint running.
    /// </summary>
    public bool GoodGoToRegister(GoodController good, int countInTrolley) {
        if (good != null) {
            tutorial.GetTapTrolley().Stop();
            return cashRegister.GoodGoToRegister(good, countInTrolley);
        }

        return false;
    }

    /// <summary>
    /// For each shelf in dadTaskIndex picks one good. The second entry (i == 1) takes the first
    /// good on that shelf whose name is on the task, keeping index 0 if none matches. The other
    /// entries draw random indices until they get a good whose name is not on the task.
    /// </summary>
    void CreateDadList() {
        int randomTaskIndex = 0;

        for (int i = 0; i < dadTaskIndex.Length; i++) {
            ShelveController currentShelve = shelves[dadTaskIndex[i]].GetComponent<ShelveController>();
            if (i != 1) {
                bool isSuitableForDad;
                do {
                    isSuitableForDad = true;
                    randomTaskIndex = UnityEngine.Random.Range(0, currentShelve.goodsOnShelve.Count);
                    // The exclusion check runs only once dadTaskList has entries, so the first
                    // pick (i == 0) keeps its first random draw.
                    if (dadTaskList.Count != 0) {
                        foreach (GoodController good in taskGoodsList) {
                            if (currentShelve.goodsOnShelve[randomTaskIndex].name == good.name) {
                                isSuitableForDad = false;
                            }
                        }
                    }
                } while (isSuitableForDad == false);
            }
            else {
                for (int j = 0; j < currentShelve.goodsOnShelve.Count; j++) {
                    foreach (GoodController good in taskGoodsList) {
                        if (good.name == currentShelve.goodsOnShelve[j].name) {
                            randomTaskIndex = j;
                            // Setting j past the end together with break leaves both the foreach
                            // and the outer for on the first match.
                            j = currentShelve.goodsOnShelve.Count;
                            break;
                        }
                    }
                }
            }

            dadTaskList.Add(currentShelve.goodsOnShelve[randomTaskIndex]);
        }
    }

    /// <summary>
    /// Draws a random good from each shelf in georgeTaskIndex, redrawing while its name is on the
    /// task, but stores the pick only when georgeIsBadBoy is true.
    /// </summary>
    void CreateGeorgeList() {
        int randomTaskIndex = 0;
        for (int i = 0; i < georgeTaskIndex.Length; i++) {
            ShelveController currentShelve = shelves[georgeTaskIndex[i]].GetComponent<ShelveController>();
            bool isCorrectForGeorge;

            do {
                isCorrectForGeorge = true;
                randomTaskIndex = UnityEngine.Random.Range(0, currentShelve.goodsOnShelve.Count);
                // The exclusion test depends on dadTaskList, not georgeTaskList; with dadTaskList
                // empty the first draw is kept.
                if (dadTaskList.Count != 0) {
                    foreach (GoodController good in taskGoodsList) {
                        if (currentShelve.goodsOnShelve[randomTaskIndex].name == good.name) {
                            isCorrectForGeorge = false;
                        }
                    }
                }
            } while (isCorrectForGeorge == false);

            if (georgeIsBadBoy) {
                georgeTaskList.Add(currentShelve.goodsOnShelve[randomTaskIndex]);
            }
        }
    }

    /// <summary>
    /// Handles at most one entry per call, so one good is dropped per frame.
    /// </summary>
    void UpdateDad() {
        if (dadTaskList.Count > 0) {
            if (dadTaskList[0] != null) {
                if (Mathf.Abs(dadTaskList[0].transform.position.x - dadTranasform.position.x) < 3) {
                    dadTaskList.RemoveAt(0);
                }
            }
            else {
                dadTaskList.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Runs each Playing frame. The head good is dropped if it has been destroyed or is already in
    /// the trolley; otherwise, once George is within 0.5 units of it on x, he jumps, touches it as
    /// "George", rises to its height over 0.4 s and drops back to local y 0 over another 0.4 s.
    /// </summary>
    void UpdateGeorge() {
        if (georgeIsActive) {
            if (georgeTaskList.Count > 0) {
                if (georgeTaskList[0] != null && !trolley.goodsInTrolley.Contains(georgeTaskList[0])) {
                    if (Mathf.Abs(georgeTaskList[0].transform.position.x - georgeTranasform.position.x) < 0.5f) {
                        georgeController.Jump();
                        // The owner string passed here is the one ShowResult later filters by
                        // through trolley.GetOwners.
                        georgeTaskList[0].GetComponent<GoodController>().touchAction("George");
                        georgeTranasform
                            .DOMoveY(georgeTaskList[0].transform.position.y, 0.4f)
                            .OnComplete(() => {
                                georgeTranasform.DOLocalMoveY(0, 0.4f);
                            });

                        georgeTaskList.RemoveAt(0);
                    }
                }
                else {
                    georgeTaskList.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan by GameObject name, which is how every task match in this class is made.
    /// </summary>
    bool CheckTheContents(string name, List<GoodController> listGoods) {
        foreach (GoodController good in listGoods) {
            if (good.name == name) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Asks GameTaskController for the Main department's task sprites and builds one HUD good per
    /// sprite in taskPlaceholderGroup's slots. Names are copied from the sprites because all later
    /// task matching goes by name.
    /// </summary>
    void CreateTaskList() {
        foreach (Transform child in taskPlaceholderGroup.transform) {
            taskGoodsPlaceholdersList.Add(child.gameObject);
        }

        foreach (GameObject dash in taskDashesList) {
            dash.transform.localScale = new Vector3(0, 0, 0);
        }

        // This local shadows the field; this.task below is the string list that LocateShelves
        // receives.
        List<Sprite> task;
        task = GameTaskController.
            Instance.
            GetTaskByDepartment<Sprite>(EnumsOfGame.Department.Main);

        for (int i = 0; i < task.Count; i++) {
            this.task.Add(task[i].name);
            taskGoodsList.Add(Instantiate(goodPrefab).GetComponent<GoodController>());
            taskGoodsList[i].transform.parent = taskGoodsPlaceholdersList[i].transform;
            taskGoodsList[i].transform.localPosition = new Vector3(0, 0, 0);
            taskGoodsList[i].name = task[i].name;
            taskGoodsList[i].spriteRenderer.sprite = task[i];
        }

        // HUD copies get no collider so they cannot be grabbed, and they move to the "interface"
        // sorting layer so they draw over the aisle.
        foreach (GoodController good in taskGoodsList) {
            good.GetComponent<Collider2D>().enabled = false;
            good.spriteRenderer.sortingLayerName = "interface";
            good.transform.localScale = new Vector3(1.4f, 1.4f, 0);
        }
    }

    /// <summary>
    /// Removes only the first element equal to item; does nothing when there is none.
    /// </summary>
    public void RemoveObjectFromList(GoodController item, IList list) {
        for (int i = 0; i < list.Count; i++) {
            if (list[i].Equals(item)) {
                list.RemoveAt(i);
                break;
            }
        }
    }

    public void ShowTableSwitchPayMethod() {
        tableSwitchPayMethod.DOScale(1, .5f);
    }

    /// <summary>
    /// Hides the table over 0.5 s, has the character say a line, and waits the duration Say returns
    /// before hiding the shopping view and starting the chosen payment. _payMethod is set before
    /// the finish event is subscribed, so PayingEnd knows which event to leave.
    /// </summary>
    public void SwitchPayMethod(string method) {
        tableSwitchPayMethod.DOScale(0, .5f).OnComplete(() => {
            if (method == PayMethods.cash.ToString()) {
                var delay = peppaController.Say("hp-22");
                DOVirtual.DelayedCall(delay, () => {
                    ShoppingGame.SetActive(false);
                    _payMethod = PayMethods.cash;
                    payment.gameObject.SetActive(true);
                    payment.Init(cashRegister.GetCostAll);
                    // Static event; PayingEnd removes this handler, so each pass adds exactly one
                    // subscription.
                    PaymentController.FinishedEvent += PayingEnd;
                });
            }

            if (method == PayMethods.terminal.ToString()) {
                var delay = peppaController.Say("hp-21");
                DOVirtual.DelayedCall(delay, () => {
                    ShoppingGame.SetActive(false);
                    _payMethod = PayMethods.terminal;
                    terminal.StartGame(cashRegister.GetCostAll);
                    TerminalManager.FinishedEvent += PayingEnd;
                });
            }
        });
    }

    private PayMethods _payMethod;

    /// <summary>
    /// Restores the shopping view, hides the payment screen that was used and unsubscribes from its
    /// static finish event before walking to the receipt.
    /// </summary>
    public void PayingEnd() {
        ShoppingGame.SetActive(true);

        if (_payMethod == PayMethods.cash) {
            payment.gameObject.SetActive(false);
            PaymentController.FinishedEvent -= PayingEnd;
        }

        if (_payMethod == PayMethods.terminal) {
            terminal.gameObject.SetActive(false);
            TerminalManager.FinishedEvent -= PayingEnd;
        }

        End();
    }

    /// <summary>
    /// Camera and playersGroup move the same 5 units over 2 s with the same ease, so the framing
    /// stays fixed while the characters walk; the receipt is requested only after they stop.
    /// </summary>
    public void End() {
        var _speedShoper = 5f;
        var _time = 2f;
        
        peppaController.SlowMove();
        dadController.Move();
        Camera.main.transform.DOMoveX(Camera.main.transform.position.x + _speedShoper, _time).SetEase(Ease.InSine);

        playersGroup.transform.DOMoveX(playersGroup.transform.position.x + _speedShoper, _time).SetEase(Ease.InSine).OnComplete(() => {
            peppaController.stand();
            dadController.stand();
            cashRegister.GetRecipt();
        });
    }

    public void SetGameState(GameStates state) {
        gameState = state;
    }
    
    /// <summary>
    /// The flag clears at once, while the button slides back to local x 0, the rest position
    /// InitGUI gives it.
    /// </summary>
    public void HideGoToChekOutButton() {
        isCheckOutButtonAppeared = false;
        GoToCheckOutbutton.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
        });
    }

    /// <summary>
    /// Shows the checkout button only when exactly 5 task goods are in the trolley; any other
    /// count, 6 included, hides it if it is showing.
    /// </summary>
    public void CheckIfTaskComplete() {
        if (TaskGoodsInTrolleyCount == 5)
        {
            if (!isCheckOutButtonAppeared)
            {
                InitGoToCheckOutButton();
            }
        }
        else
        {
            if (isCheckOutButtonAppeared)
            {
                HideGoToChekOutButton();
            }
        }
    }

    /// <summary>
    /// Once isCheckOutButtonPressed is set the button no longer slides in; it slides to local x
    /// -210 over 0.5 s.
    /// </summary>
    void InitGoToCheckOutButton() {
        if (!isCheckOutButtonPressed) {
            GoToCheckOutbutton.DOLocalMoveX(-210f, 0.5f).SetEase(Ease.OutBack);
            GoToCheckOutbutton.gameObject.SetActive(true);
            isCheckOutButtonAppeared = true;
        }
    }

    /// <summary>
    /// Subtracts the meat department's world x from the shop's x, so with the shop at 0 and the
    /// department at 40 the shop moves to -40, then restores the scroll speed.
    /// </summary>
    public void GoToCheckOut() {
        scaleUIGameObject.SetActive(false);
        shop.transform.position = new Vector3(shop.transform.position.x - meatDepartament.position.x, shop.transform.position.y, shop.transform.position.z);
        gameSpeed = 2f;
    }

    public void FreezeWorld() {
        peppaController.stand();
        dadController.stand();

        HideGoToChekOutButton();
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift an unchecked element into the current index;
    /// Unity's == null also catches destroyed objects.
    /// </summary>
    public static void ClearListGaps(List<GoodController> list) {
        if (list.Count > 0) {
            for (int i = list.Count - 1; i >= 0; i--) {
                if (list[i] == null) {
                    list.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Restores task HUD icons to scale 1, sends goods that are out of a placeholder and have an
    /// origin back to their shelf, restarts walking, re-enables every good's collider, then
    /// re-evaluates the checkout button.
    /// </summary>
    public void DefrostWorld() {
        ClearListGaps(animatedObjects);
        foreach (GoodController good in Instance.taskGoodsList) {
            if (good != null) {
                good.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            }
        }

        foreach (GoodController good in animatedObjects) {
            if (good != null) {
                if (good.transform.parent.tag != "placeholder") {
                    if (good.originPlaceHolder != null) {
                        good.moveBackOnShelve(good);
                    }
                }
            }
        }

        peppaController.SlowMove();
        dadController.Move();

        foreach (GoodController good in allGoodsList) {
            if (good != null) {
                good.GetComponent<Collider2D>().enabled = true;
            }
        }

        CheckIfTaskComplete();
    }

    /// <summary>
    /// maxScaleDist stores the distance from peppaTranasform to gameBounds at start, which
    /// UpdateGameScale uses as 100 percent of the route; the negative x scale mirrors the marker.
    /// </summary>
    void InitScalePeppa() {
        scalePeppa.transform.localPosition = new Vector3(0, 0, -0.01f);
        scalePeppa.transform.localScale = new Vector3(-0.7f, 0.7f, 1f);
        maxScaleDist = gameBounds.transform.position.x - peppaTranasform.position.x;
    }

    /// <summary>
    /// Resets checkout and GUI state for a new run; the task panel is snapped to y 12 (duration 0)
    /// only when the scene is not entered from Road.
    /// </summary>
    void InitGUI() {
        price = 0;
        isCheckuotAllowed = true;
        
        isCheckOutButtonPressed = false;
        GoToCheckOutbutton.transform.localPosition = Vector3.zero;
        GameScaleAnimator.enabled = false;
        isCheckOutButtonAppeared = false;
        scaleUIGameObject.SetActive(true);
        GoToCheckOutbutton.gameObject.SetActive(true);
        trolleyUIBackground.transform.localScale = new Vector3(0f, 0f, 0f);

        foreach (GameObject dash in taskDashesList) {
            dash.transform.localScale = new Vector3(0, 0, 0);
        }

        fullGui.transform.localScale = new Vector3(0f, 0f, 0f);
        if (pastDepartament != EnumsOfGame.Department.Road) {
            taskGUI.transform.DOMoveY(12, 0);
        }

        tableSwitchPayMethod.localScale = Vector3.zero;
    }

    /// <summary>
    /// Returns the "type" of the first JSON entry whose "nameObjects" contains the name, scanning
    /// assets in order; returns string.Empty when none does.
    /// </summary>
    string ResolverType(string nameObject) {
        for (int i = 0; i < jsonShelve.Count; i++) {
            for (int j = 0; j < jsonShelve[i]["nameObjects"].Count; j++) {
                if (jsonShelve[i]["nameObjects"][j].ToString() == nameObject) {
                    return jsonShelve[i]["type"].ToString();
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Only CheeseAndMeat and FruitAndVegetable choose a prefab. The footprint is the sprite width
    /// plus 2, centred so its left edge sits at the running offset, and the offset then advances by
    /// the footprint plus a 0.8 gap. Example: sprite width 10 gives lenghProp 12, centre at offset
    /// + 6 and a next offset of offset + 12.8.
    /// </summary>
    void AddDepartament(EnumsOfGame.Department department) {
        GameObject departamentPrefab = null;
        if (department == EnumsOfGame.Department.CheeseAndMeat) {
            departamentPrefab = meatDepartamenPrefab;
        }

        if (department == EnumsOfGame.Department.FruitAndVegetable) {
            departamentPrefab = fruitDepartamenPrefab;
        }

        float lenghProp = departamentPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x + 2;
        Vector2 localPos = new Vector2();
        localPos.x = lastShelvePosition + lenghProp / 2;
        localPos.y = 1.7f;
        GameObject newDepartament = Instantiate(departamentPrefab, localPos, Quaternion.identity, shelvesGroup.transform) as GameObject;
        if (department == EnumsOfGame.Department.CheeseAndMeat) {
            meatDepartament = newDepartament.transform;
        }

        if (department == EnumsOfGame.Department.FruitAndVegetable) {
            fruitDepartament = newDepartament.transform;
        }

        lastShelvePosition = lastShelvePosition + lenghProp + 0.8f;
    }

    /// <summary>
    /// Places prefLenght shelves from the running offset, handing each shelf the task names whose
    /// JSON type matches it, and moves gameBounds after each one.
    /// </summary>
    void LocateShelves(List<string> taskLoc = null, bool randomly = false, int count = 0, bool considerTheLength = true) {
        int prefLenght = shelvesPrefabs.Count;
        if (count != 0) {
            prefLenght = count;
        }

        int shelveIndex = 0;
        int[] rndnumbers = new int[prefLenght];
        // Index restarts at 0 at each multiple of the prefab count. With 4 prefabs: count 0 gives
        // [0,1,2,3], count 1 gives [0], count 6 gives [0,1,2,3,0,1]; the array is then passed
        // through Utils.Shuffle.
        for (var i = 0; i < prefLenght; i++) {
            if (i % shelvesPrefabs.Count == 0)
                shelveIndex = 0;
            rndnumbers[i] = shelveIndex;
            shelveIndex++;
        }
        
        rndnumbers = Utils.Shuffle(rndnumbers);

        for (var i = 0; i < prefLenght; i++) {
            GameObject shelve = Instantiate(shelvesPrefabs[rndnumbers[i]]);
            var sController = shelve.GetComponent<ShelveController>();
            List<string> currentTask = new List<string>();

            if (taskLoc != null) {
                for (int k = 0; k < taskLoc.Count; k++) {
                    // Unity names instances "<prefab name>(Clone)", which is the form compared
                    // here.
                    if (ResolverType(taskLoc[k]) + "(Clone)" == shelve.name) {
                        currentTask.Add(taskLoc[k]);
                    }
                }
            }

            sController.locateGoods(currentTask, randomly);

            shelves.Add(sController);
            // Position is set in world space before parenting; assigning transform.parent keeps
            // that world position.
            shelve.transform.position = new Vector3(lastShelvePosition, 0.75f, 0);
            shelve.transform.parent = shelvesGroup.transform;
            if (considerTheLength) {
                // Advancing by width minus 1.65 makes neighbouring shelves overlap by 1.65 units;
                // with considerTheLength false every shelf lands at the same x.
                lastShelvePosition = lastShelvePosition + shelve.GetComponent<SpriteRenderer>().sprite.bounds.size.x - 1.65f;
            }

            gameBounds.position = new Vector3(lastShelvePosition - 1, 0, 0);
            
            currentTask.Clear();
        }
    }

    /// <summary>
    /// Init calls this after CreatShelves, so the checkout sits at the offset just past the last
    /// shelf or department.
    /// </summary>
    void LocateCheckOut() {
        checkoutTranasform.transform.position = new Vector3(lastShelvePosition,
            checkoutTranasform.transform.position.y,
            checkoutTranasform.transform.position.z);
    }

    /// <summary>
    /// While gameBounds is more than 16 units ahead of the players, the shop slides left by
    /// deltaTime × gameSpeed (about 0.033 units per frame at 60 fps and speed 2). Once within 16 it
    /// switches to CheckOutAnimatoin, which Update leaves alone, so the checkout setup below runs
    /// once.
    /// </summary>
    void UpdateCameraMovement() {
        if (Mathf.Abs(gameBounds.transform.position.x - playersGroup.transform.position.x) > 16) {
            shop.transform.position -= new Vector3(Time.deltaTime * gameSpeed, 0, 0);
        } else {
            gameState = GameStates.CheckOutAnimatoin;
            tutorial.Init(trolley.transform.position, cashRegister.getPointPackages);
            HideGoToChekOutButton();
            HideGUI();
            tutorial.GetTapTrolley().Play();
            dadController.stand();
            peppaController.stand();
            playersAnimators[3].GetComponent<Animator>().enabled = false;
            peppaController.Say(new string[] {"hp-23", "hp-24"});
        }
    }

    /// <summary>
    /// Slides the task panel to y 10 over 0.3 s and removes the speed buttons.
    /// </summary>
    public void HideGUI() {
        speedDownButton.SetActive(false);
        speedUpButton.SetActive(false);
        taskGUI.transform.DOMoveY(10, 0.3f);
    }

    /// <summary>
    /// Stages the task briefing: writings at scale 0, mom and paper list off to the right, task
    /// goods moved onto the paper at scale 0 for ShowTask to pop, and all goods without colliders.
    /// The dash, question-mark and cross lists are gathered from their groups and hidden.
    /// </summary>
    void InitTaskScene() {
        foreach (GameObject writing in taskPapreListWritings) {
            writing.transform.localScale = Vector3.zero;
        }

        MomTransform.gameObject.SetActive(true);
        taskMomGameobject.transform.localPosition = new Vector3(20, 0, 0);
        taskPaperListGameobject.transform.localPosition = new Vector3(200, -12, 0);

        foreach (Transform child in taskPapreListPlaceholderGroup.transform) {
            taskPapreListPlaceholders.Add(child.gameObject);
        }

        for (int i = 0; i < taskGoodsList.Count; i++) {
            taskGoodsList[i].transform.parent = taskPapreListPlaceholders[i].transform;
            taskGoodsList[i].transform.localPosition = Vector3.zero;
            taskGoodsList[i].transform.Rotate(Vector3.zero);
            taskGoodsList[i].transform.localScale = Vector3.zero;
        }

        isTaskCompleted = false;

        foreach (GoodController good in allGoodsList) {
            if (good != null) {
                good.GetComponent<Collider2D>().enabled = false;
            }
        }

        foreach (Transform child in taskPapreListDashesGroup.transform) {
            taskPapreListDashes.Add(child.gameObject);
        }

        foreach (Transform child in taskPapreListQuestionMarkGroup.transform) {
            taskPapreListQuestionMarks.Add(child.gameObject);
        }

        foreach (Transform child in taskPapreListCrossesGroup.transform) {
            taskPapreListCrosses.Add(child.gameObject);
        }

        foreach (GameObject dash in taskPapreListDashes) {
            dash.transform.localScale = new Vector3(0, 0, 0);
        }

        foreach (GameObject mark in taskPapreListQuestionMarks) {
            mark.transform.localScale = new Vector3(0, 0, 0);
        }

        foreach (GameObject mark in taskPapreListCrosses) {
            mark.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Sends every task good back to its HUD slot over 0.5 s, starts the game only on the first
    /// call, turns grabbing back on and slides the paper and mom down out of view.
    /// </summary>
    void ClikListTask() {
        for (int i = 0; i < taskGoodsList.Count; i++) {
            taskGoodsList[i].transform.parent = taskGoodsPlaceholdersList[i].transform;
            taskGoodsList[i].transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
            taskGoodsList[i].transform.DORotate(new Vector3(0.0f, 0.0f, 0f), 0.5f, mode: RotateMode.Fast);
            taskGoodsList[i].transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).OnComplete(() => {
            });
        }

        // StartGame sets Playing right after the Idle state here, which ends the per-frame
        // ShowTask calls that could bring execution back here.
        if (!clickToPaper) {
            clickToPaper = true;
            SetGameState(GameStates.Idle);
            StartGame();
        }

        foreach (GoodController good in Instance.allGoodsList) {
            if (good != null) {
                good.GetComponent<Collider2D>().enabled = true;
            }
        }

        taskPaperListGameobject.transform.DOMoveY(-20, 0.3f);
        taskMomGameobject.transform.DOMoveY(-20, 0.3f);
    }

    private bool clickToPaper;
    /// <summary>
    /// Delayed auto-dismiss created at the end of ShowTask; StartGame kills it so it cannot fire
    /// after play has started.
    /// </summary>
    Tween autoPlay;

    /// <summary>
    /// Called every frame in ShowingTask. The first call pops task goods 0 to 4 one after another,
    /// each over 0.4 s with its writing following, so it needs at least five task goods and
    /// writings. After that it waits for a click or the 2 s auto-dismiss, about 4 s after the first
    /// pop.
    /// </summary>
    public void ShowTask() {
        if (!isTaskStarted) {
            isTaskStarted = true;
            taskPaperListGameobject.transform.localPosition = new Vector3(0, 0, 0);
            taskMomGameobject.transform.DOLocalMove(Vector2.zero, 0.5f);

            AudioController.PlaySound("buublePop");
            taskGoodsList[0].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(
                () => {
                    AudioController.PlaySound("buublePop");
                    taskPapreListWritings[0].transform.DOScale(new Vector3(1.6f, 1.6f, 1f), 0.2f);
                    taskGoodsList[1].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(
                        () => {
                            AudioController.PlaySound("buublePop");
                            momController.Say("We have 5 things on the list");
                            taskPapreListWritings[1].transform.DOScale(new Vector3(1.6f, 1.6f, 1f), 0.2f);
                            taskGoodsList[2].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
                                AudioController.PlaySound("buublePop");
                                taskPapreListWritings[2].transform.DOScale(new Vector3(1.6f, 1.6f, 1f), 0.2f);
                                taskGoodsList[3].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
                                    AudioController.PlaySound("buublePop");
                                    taskPapreListWritings[3].transform.DOScale(new Vector3(1.6f, 1.6f, 1f), 0.2f);
                                    taskGoodsList[4].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
                                        taskPapreListWritings[4].transform.DOScale(new Vector3(1.6f, 1.6f, 1f), 0.2f);
                                        isTaskCompleted = true;

                                        TweenCallback autoToPaper = () => {
                                            if (gameState != GameStates.Playing && gameState != GameStates.Idle) {
                                                ClikListTask();
                                            }
                                        };
                                        // The third argument makes the delay ignore
                                        // Time.timeScale.
                                        autoPlay = DOVirtual.DelayedCall(2, autoToPaper, true);
                                    });
                                });
                            });
                        });
                }
            );
        }
        else {
            // Later frames dismiss the list on a click, but only after the pop chain finished and
            // while the state is still neither Playing nor Idle.
            if (isTaskCompleted && Input.GetMouseButtonDown(0) && gameState != GameStates.Idle && gameState != GameStates.Playing) {
                ClikListTask();
            }
        }
    }

    /// <summary>
    /// Moves task goods onto the result paper at scale 0 and appends at most one trolley good whose
    /// name is on no task, so ShowResult can show it as a sixth entry. It then freezes goods and,
    /// once the task panel has slid away, parents every trolley good to result slot i, which needs
    /// at least one slot per trolley good.
    /// </summary>
    public void InitResult() {
        foreach (Transform child in resultPapreListPlaceholderGroup.transform) {
            resultPapreListPlaceholders.Add(child.gameObject);
        }

        for (int i = 0; i < taskGoodsList.Count; i++) {
            taskGoodsList[i].transform.parent = resultPapreListPlaceholders[i].transform;
            taskGoodsList[i].transform.localPosition = new Vector3(0, 0, 0);
            taskGoodsList[i].transform.Rotate(new Vector3(0.0f, 0.0f, 0f));
            taskGoodsList[i].transform.localScale = new Vector3(0, 0, 0);
        }

        for (int i = 0; i < trolley.goodsInTrolley.Count; i++) {
            GoodController extraObject = trolley.goodsInTrolley[i];
            foreach (GoodController go in taskGoodsList) {
                if (go.name == trolley.goodsInTrolley[i].name) {
                    extraObject = null;
                    break;
                }
            }

            // break stops at the first extra good, so taskGoodsList grows to six at most here.
            if (extraObject != null) {
                taskGoodsList.Add(extraObject);
                break;
            }
        }

        HideGoToChekOutButton();
        MomTransform.gameObject.SetActive(false);
        foreach (GameObject writing in taskPapreListWritings) {
            writing.transform.localScale = Vector3.zero;
        }

        playersAnimators[3].GetComponent<Animator>().enabled = false;

        foreach (GoodController good in allGoodsList) {
            if (good != null) {
                good.GetComponent<Collider2D>().enabled = false;
            }
        }

        taskPaperListGameobject.transform.DOLocalMove(new Vector3(0, 0, 0), 0.4f);
        taskMomGameobject.transform.DOLocalMove(new Vector3(0, 0, 0), 0.4f);
        taskGUI.transform.DOMoveY(10, 0.3f).OnComplete(() => {
            for (int i = 0; i < trolley.goodsInTrolley.Count; i++) {
                trolley.goodsInTrolley[i].transform.parent = resultPapreListPlaceholders[i].transform;
                trolley.goodsInTrolley[i].transform.localPosition = new Vector3(0, 0, 0);
                trolley.goodsInTrolley[i].transform.Rotate(0.0f, 0.0f, 0f);
                trolley.goodsInTrolley[i].transform.localScale = new Vector3(0, 0, 0);
                trolley.goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingLayerName = "interface";
                trolley.goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingOrder = 4;
            }
        });

        dadController.stand();
        peppaController.stand();
        georgeController.stand();
        speedUpButton.SetActive(false);
        speedDownButton.SetActive(false);
    }

    /// <summary>
    /// Shows one department's task list on mamList: the paper slides out over 1 s, rows get icon
    /// and count, and each "ind" marker bounces in on a stagger. CheeseAndMeat chains into
    /// FruitAndVegetable, and FruitAndVegetable ends in SetPresent.
    /// </summary>
    void ShowMeatListResult(EnumsOfGame.Department department) {
        mamList.transform.DOMoveX(18, 0);
        List<GameTaskController.StructTask> meatTasks = new List<GameTaskController.StructTask>();
        meatTasks = GameTaskController.
            Instance.
            GetTaskByDepartment<GameTaskController.StructTask>(department);

        taskPaperListGameobject.transform.DOMoveX(-30, 1f).OnComplete(() => {
            mamList.transform.DOMoveX(-3.5f, 0.5f);
            var tmpList = mamList.GetObjectsInList;

            int i;
            // Rows are read by child index, so mamList's list needs at least as many rows as the
            // department has tasks.
            for (i = 0; i < meatTasks.Count; i++) {
                var icon = tmpList.GetChild(i).FindChild("ico").GetComponent<Image>();
                icon.sprite = meatTasks[i].sprite;
                var text = tmpList.GetChild(i).FindChild("text").GetComponent<Text>();
                text.text = meatTasks[i].count.ToString();
                tmpList.GetChild(i).FindChild("ind").gameObject.SetActive(true);
                tmpList.GetChild(i).FindChild("ind").localScale = Vector2.zero;
            }

            float wait = 0.3f;
            float delay = 0.2f;

            for (int k = 0; k < meatTasks.Count; k++) {
                // A per-iteration copy so each callback sees its own row index instead of the
                // final k.
                int index = k;
                tmpList.
                    GetChild(k).
                    FindChild("ind").
                    transform.
                    DOScale(Vector3.one, wait).
                    SetEase(Ease.InOutBounce).
                    SetDelay(delay + (delay + wait) * k).
                    OnComplete(() => {
                        if (index == meatTasks.Count - 1 && department == EnumsOfGame.Department.CheeseAndMeat) {
                            mamList.transform.DOMoveX(-18, 1f).OnComplete(() => {
                                ShowMeatListResult(EnumsOfGame.Department.FruitAndVegetable);
                                
                            });
                        }

                        if (index == meatTasks.Count - 1 &&
                            department == EnumsOfGame.Department.FruitAndVegetable) {
                            SetPresent();

                        }
                    });
            }
        });
    }

    /// <summary>
    /// Called every frame in ShowingResult. The first call checks task goods 0 to 4 in sequence,
    /// drawing a dash and counting a goal when the trolley holds a good of that name, otherwise a
    /// cross and a fail. A sixth entry always counts as a fail. Once isResultCompleted is set, the
    /// next frame moves to GameOver, which stops these calls.
    /// </summary>
    void ShowResult() {
        
        if (!isResultStarted) {
            momController.gameObject.SetActive(true);
            int countOfObjectInTask = TaskGoodsInTrolleyCount;
            isResultStarted = true;
            finalGui.SetActive(false);

            taskGoodsList[0].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(
                () => {
                    if (IsCompleteTask(0)) {
                        taskPapreListDashes[0].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                        resultGoals++;
                    } else {
                        taskPapreListCrosses[0].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                        resultFails++;
                    }

                    taskGoodsList[1].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(
                        () => {
                            if (IsCompleteTask(1)) {
                                taskPapreListDashes[1].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                resultGoals++;
                            } else {
                                taskPapreListCrosses[1].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                resultFails++;
                            }

                            taskGoodsList[2].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
                                if (IsCompleteTask(2)) {
                                    taskPapreListDashes[2].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                    resultGoals++;
                                } else {
                                    taskPapreListCrosses[2].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                    resultFails++;
                                }

                                taskGoodsList[3].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
                                    if (IsCompleteTask(3)) {
                                        taskPapreListDashes[3].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                        resultGoals++;
                                    } else {
                                        taskPapreListCrosses[3].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                        resultFails++;
                                    }

                                    taskGoodsList[4].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
                                        if (IsCompleteTask(4)) {
                                            taskPapreListDashes[4].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                            resultGoals++;
                                        } else {
                                            taskPapreListCrosses[4].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f);
                                            resultFails++;
                                        }

                                        // Count 6 is the extra non-task good appended by
                                        // InitResult.
                                        if (taskGoodsList.Count == 6) {
                                            if (taskGoodsList[5] != null) {
                                                taskGoodsList[5].transform.parent = resultPapreListPlaceholders[5].transform;
                                                taskGoodsList[5].transform.localPosition = new Vector3(0, 0, 0);
                                                taskGoodsList[5].transform.localScale = new Vector3(0, 0, 0);
                                                taskGoodsList[5].transform.Rotate(new Vector3(0.0f, 0.0f, 0f));
                                                taskGoodsList[5].transform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
                                                    taskPapreListCrosses[5].transform.DOScale(new Vector3(2f, 2f, 2f), 0.3f).SetEase(Ease.OutBack).OnComplete(() => {
                                                    });
                                                    resultFails++;
                                                    isResultCompleted = true;
                                                });
                                            }
                                        } else {
                                            isResultCompleted = true;
                                        }
                                    });
                                });
                            });
                        });
                });
        } else if (isResultCompleted) {
            gameState = GameStates.GameOver;
            // Applause only for a perfect run: all five found and no extra good.
            if (resultGoals == 5 && resultFails == 0) {
                AudioController.PlaySound("applause");
            }

            finalGui.SetActive(true);
            finalMenuBtn.SetActive(true);

            ShowMeatListResult(EnumsOfGame.Department.CheeseAndMeat);
        }
    }

    /// <summary>
    /// Reads the buffered Present flag, treating an unset value as false. When true, the present
    /// pops to 0.4, pulses toward 0.3 for three yoyo loops, flies into the trolley at 0.15 scale,
    /// is parented to it and calls GoHome 4 s later. When false it returns false and schedules
    /// nothing.
    /// </summary>
    public bool SetPresent() {
        var hasPresent = false;
        
        if (BufferManager.GetVar(BufferManager.Vars.Present) != null) {
            hasPresent = (bool) BufferManager.GetVar(BufferManager.Vars.Present);
        }
        
        if (hasPresent) {
            
            present.SetActive(true);
            present.transform.localScale = Vector2.zero;
            peppaController.Say("hp-15");
            present.transform.DOScale(Vector2.one * 0.4f, 1f).SetEase(Ease.InOutBounce)
            .OnComplete(() => {
                present.transform.DOScale(Vector2.one * 0.3f, 1f).SetLoops(3, LoopType.Yoyo).OnComplete( () => {
                    present.transform.DOMove(trolley.transform.position, 0.2f).SetDelay(0.1f);
                    present.transform.DOScale(new Vector2(0.15f, 0.15f), 0.3f).SetDelay(0.1f).OnComplete(() => {
                        present.transform.parent = trolley.transform;
                        DOVirtual.DelayedCall(4, () => {
                            GoHome();
                        });

                    });
                });
            }) ;

            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Positive while the players are short of gameBounds; the stop threshold in
    /// UpdateCameraMovement is 16 of these units.
    /// </summary>
    float dist() {
        return gameBounds.transform.position.x - peppaTranasform.position.x;
    }

    /// <summary>
    /// Matches by name, so duplicates of one good in the trolley count once.
    /// </summary>
    bool IsCompleteTask(int taskIndex) {
        foreach (GoodController good in trolley.goodsInTrolley) {
            if (taskGoodsList[taskIndex].name == good.name) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Marker x = maxPeppaDist × (1 − dist / maxScaleDist): 0 at the start, 12.5 at gameBounds.
    /// Example: maxScaleDist 100 and dist 40 give 12.5 × 0.6 = 7.5. Past x 9, about 72 % of the
    /// route, the scale animator is switched on and stays on until InitGUI.
    /// </summary>
    void UpdateGameScale() {
        scalePeppa.transform.localPosition = new Vector3(maxPeppaDist - dist() / maxScaleDist * maxPeppaDist, 0, -0.01f);
        if (scalePeppa.transform.localPosition.x > 9f) {
            GameScaleAnimator.enabled = true;
        }
    }

    float maxScaleDist;

    float maxPeppaDist = 12.5f;

    float lastShelvePosition;

    void CreateCheckOutBeep() {
    }

    /// <summary>
    /// When at least five task goods were found, releases the current audio and plays the follow-up
    /// clip after 2 s.
    /// </summary>
    public void MomEndSays() {
        if (countObjectOfTask >= 5) {
            DOVirtual.DelayedCall(2f, () => {
                AudioController.Release();
                AudioController.PlaySound("mp_add_18");
            });
        }
    }

    /// <summary>
    /// Subscriptions to static events are paired with OnDisable so a disabled or destroyed
    /// controller is no longer called by them.
    /// </summary>
    public void OnEnable() {
        GoodController.ClickGood += ClickGood;
        ResulttList.EndResultShow += ContinueResult;
    }

    public void OnDisable() {
        GoodController.ClickGood -= ClickGood;
        ResulttList.EndResultShow -= ContinueResult;
    }

    bool IsBillOnThePlate(MoneyController bill) {
        foreach (MoneyController billOfMoney in moneyOnThePlate) {
            if (bill.Equals(billOfMoney)) {
                return true;
            }
        }

        return false;
    }

    public void SwitchGoerge(bool georgeBad) {
        georgeIsBadBoy = georgeBad;
    }

    public void ShowTaskState()
    {
        gameState = GameStates.ShowingTask;
    }
    
    /// <summary>
    /// Gathers the sprites of trolley goods owned by personage, read from trolley.GetOwners by
    /// good, with a parallel 1/0 list marking task goods, and hands both to the result list.
    /// countObjectOfTask keeps accumulating across calls for different personages.
    /// </summary>
    public void ShowResult(string personage, ResulttList list, bool first = false) {
        List<int> forSort = new List<int>();
        List<Sprite> currentList = new List<Sprite>();
        for (int i = 0; i < trolley.goodsInTrolley.Count; i++) {
            if ((string) trolley.GetOwners[trolley.goodsInTrolley[i]] == personage) {
                currentList.Add(trolley.goodsInTrolley[i].spriteRenderer.sprite);
                
                if (CheckTheContents(trolley.goodsInTrolley[i].name, taskGoodsList)) {
                    forSort.Add(1);
                    countObjectOfTask++;
                }
                else {
                    forSort.Add(0);
                }
            }
        }
        list.ShowResult(currentList, forSort, first);
    }

    /// <summary>
    /// Waits for the duration Goodbye returns before walking out.
    /// </summary>
    public void GoHome() {
        DOVirtual.DelayedCall(cashRegister.Goodbye(), GoHomeAnimation);
    }

    private void ClickGood() {
        if (!firstAction) {
            firstAction = true;
            AudioController.Release();
        }
    }

    /// <summary>
    /// true scales the George switch panel in and initialises it after 0.5 s. false makes George
    /// bad and, when coming from Road, enters ShowingTask; Start passes false.
    /// </summary>
    void ShowSwitchJeorge(bool showTable) {
        if (showTable) {
            switchPanelGeorge.DOScale(Vector3.one, 0.5f).OnComplete(() => {
                tableShowed = true;
                switchPanelGeorge.GetComponent<SwitchPersonge>().Init();
            });
        }
        else {
            georgeIsBadBoy = true;
            if (pastDepartament == EnumsOfGame.Department.Road) {
                ShowTaskState();
            }
        }
    }

    /// <summary>
    /// Kills the pending auto-dismiss, shows the speed controls, switches to Playing and starts the
    /// walk.
    /// </summary>
    public void StartGame() {
        autoPlay.Kill();

        speedUpButton.SetActive(true);
        speedDownButton.SetActive(true);
        gameState = GameStates.Playing;
        AudioController.Release();

        if (!georgeIsBadBoy) {
            var arr = new string[2] {"mp_add_7", "mp_add_8"};
            AudioController.PlaySound(arr);
        }

        peppaController.SlowMove();
        dadController.Move();
    }

    /// <summary>
    /// Order matters: the task list must exist before CreatShelves hands task names to shelves, the
    /// checkout is placed after the last shelf, and InitScalePeppa runs last so maxScaleDist uses
    /// the final gameBounds. From Road a fresh trolley waits for the task briefing; from another
    /// department the buffered trolley is restored and play starts at once.
    /// </summary>
    void Init() {
        InitGUI();
        CreateTaskList();
        CreatShelves(pastDepartament);
        LocateCheckOut();
        if (pastDepartament == EnumsOfGame.Department.Road) {
            TaskGoodsInTrolleyCount = 0;
            trolley.init();

            if (georgeIsActive) {
                CreateGeorgeList();
            }
        }
        else
        {
            TrolleyInit();
            TaskGoodsInTrolleyCount = trolley.GetCountObjectInTrolley();
            StartGame();
        }

        InitTaskScene();
        CreateCheckOutBeep();
        InitScalePeppa();
    }

    /// <summary>
    /// Destroys the scene's trolley and instantiates the one buffered by the previous department
    /// under trolleyParent. It then swaps the last animator entry and the UI background reference
    /// to the new instance.
    /// </summary>
    private void TrolleyInit() {
        Destroy(trolley.gameObject);
        trolley = (Instantiate(BufferGameObjects.Instance.GetObject(BufferGameObjects.SaveObjects.trolley), trolleyParent.position, Quaternion.identity,
            trolleyParent) as GameObject).GetComponent<TrolleyController>();
        trolley.gameObject.SetActive(true);
        playersAnimators.Remove(playersAnimators[playersAnimators.Count - 1]);
        playersAnimators.Add(trolley.GetComponent<Animator>());
        trolleyUIBackground = trolley.trolleyUiBackground;
    }

    /// <summary>
    /// Prepares a run: music, George's active flag, the department inferred from the previous
    /// scene, parsed shelf JSON, character init, zeroed counters and shop position, and an
    /// incremented play counter in ProjectInformation, before Init builds the level.
    /// </summary>
    public void Start() {
        AudioController.PlayMusic("Loop 6 song");
        
        if (BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive) != null) {
            georgeIsActive = (bool) BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive);
        } else {
            georgeIsActive = true;
        }

        if (georgeIsActive) {
            georgeInTrolley.gameObject.SetActive(true);
        }
        else {
            georgeInTrolley.gameObject.SetActive(false);
        }

        // Home, Road and MainDepartment all count as a fresh start from Road; other scenes leave
        // pastDepartament at its serialized value unless matched below.
        if ((EnumsOfGame.IndexLevel) BufferManager.GetVar(BufferManager.Vars.PreviousScene) == EnumsOfGame.IndexLevel.HomeScene || 
            (EnumsOfGame.IndexLevel) BufferManager.GetVar(BufferManager.Vars.PreviousScene) == EnumsOfGame.IndexLevel.RoadScene ||
            (EnumsOfGame.IndexLevel) BufferManager.GetVar(BufferManager.Vars.PreviousScene) == EnumsOfGame.IndexLevel.MainDepartment) {
            pastDepartament = EnumsOfGame.Department.Road;
        }

        if ((EnumsOfGame.IndexLevel) BufferManager.GetVar(BufferManager.Vars.PreviousScene) == EnumsOfGame.IndexLevel.RoomOfMeat) {
            pastDepartament = EnumsOfGame.Department.CheeseAndMeat;
        }

        if ((EnumsOfGame.IndexLevel) BufferManager.GetVar(BufferManager.Vars.PreviousScene) == EnumsOfGame.IndexLevel.FruitAndVegetableScene) {
            pastDepartament = EnumsOfGame.Department.FruitAndVegetable;
        }

        jsonShelve = new List<JsonData>();
        for (int i = 0; i < jsonDataShelves.Length; i++) {
            jsonShelve.Add(JsonMapper.ToObject(jsonDataShelves[i].text));
        }

        dadController.Init(true);
        georgeController.Init(georgeIsActive);
        peppaController.Init(true);
        momController.Init(false);
        momControllerOfKasa.Init(false);
        finalMenuBtn.SetActive(false);
        countObjectOfTask = 0;
        ShoppingGame.SetActive(true);
        moneyOnThePlate.Clear();
        gameSpeed = 2f;
        resultGoals = 0;
        resultFails = 0;
        // The first shelf starts half a unit left of the screen's left edge in world space.
        lastShelvePosition = Camera.main.ScreenToWorldPoint(Vector3.zero).x - 0.5f;
        // Sets George bad and, for Road, the ShowingTask state before Init; Init's StartGame then
        // overrides it to Playing for other departments.
        ShowSwitchJeorge(false);
        shop.transform.position = new Vector3(0, 0, 0);
        // An unset count of 0 becomes 1; otherwise the stored count is raised by one.
        if (ProjectInformation.GetCountOfGameProcesses() == 0) {
            countOfGameProcesses = 1;
            ProjectInformation.SetCountOfGameProcesses(1);
        } else {
            countOfGameProcesses = ProjectInformation.GetCountOfGameProcesses();
            countOfGameProcesses++;
            ProjectInformation.SetCountOfGameProcesses(countOfGameProcesses);
        }

        countOfOpenGame = ProjectInformation.GetCountOfOpenGame();
        tableShowed = false;
        Init();
    }

    /// <summary>
    /// Setter for the DOVirtual.Float deceleration tween.
    /// </summary>
    void UpdateSpeed(float val) {
        gameSpeed = val;
    }

    /// <summary>
    /// Targets the meat department when coming from Road and the fruit department when coming from
    /// CheeseAndMeat. Once the target is less than 12 units ahead, it runs once, guarded by end: it
    /// stops the trolley, eases gameSpeed to 0 over 1.5 s, saves the trolley for TrolleyInit in the
    /// next scene and loads that department's scene.
    /// </summary>
    void CheckTheDistanceToDepartment() {
        if (pastDepartament != EnumsOfGame.Department.FruitAndVegetable) {
            float neededPoint = 0;
            if (pastDepartament == EnumsOfGame.Department.Road) {
                neededPoint = meatDepartament.position.x;
            }

            if (pastDepartament == EnumsOfGame.Department.CheeseAndMeat) {
                neededPoint = fruitDepartament.position.x;
            }


            if (neededPoint - playersGroup.transform.position.x < 12 && !end) {
                trolley.isActive = false;
                end = true;
                playerGUI.SetActive(false);
                DOVirtual.Float(gameSpeed, 0, 1.5f, UpdateSpeed).OnComplete(() => {
                    gameState = GameStates.Idle;
                    dadController.stand();
                    georgeController.stand();
                    peppaController.stand();
                    BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, trolley.gameObject);
                    if (pastDepartament == EnumsOfGame.Department.CheeseAndMeat) {
                        SceneLoader.Instance.SwitchToScene(Scenes.VegetablesAndFruitsScene);
                    }
                    else {
                        SceneLoader.Instance.SwitchToScene(Scenes.MeatAndCheeseDepartmentScene);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Handler for ResulttList.EndResultShow that moves the result display on to George's goods.
    /// </summary>
    void ContinueResult()
    {
        ShowResult("George", georgeList);
    }

    /// <summary>
    /// Runs per-frame work only for states that need it; tween callbacks and external calls carry
    /// the rest of the flow.
    /// </summary>
    public void Update() {
        
            switch (gameState) {
                case GameStates.Playing: {
                    UpdateCameraMovement();
                    UpdateGeorge();
                    UpdateGameScale();
                    CheckTheDistanceToDepartment();
                    break;
                }
                
                case GameStates.Idle:
                {
                    break;
                }

                case GameStates.Paused: {
                    break;
                }
                
                case GameStates.ShowingTask: {
                    ShowTask();
                    break;
                }

                case GameStates.ShowingResult: {
                    ShowResult();
                    break;
                }

                case GameStates.CheckOutAnimatoin: {
                    break;
                }

                case GameStates.GameOver: {
                    break;
                }

                case GameStates.Paying: {
                    break;
                }
            }
    }


    /// <summary>
    /// Guards the one-time start of the ShowTask pop sequence.
    /// </summary>
    bool isTaskStarted = false;
    bool isTaskCompleted;

    /// <summary>
    /// Guards the one-time start of the ShowResult check sequence; isResultCompleted marks its end
    /// for the follow-up frame.
    /// </summary>
    bool isResultStarted = false;
    bool isResultCompleted;
    int resultGoals;
    int resultFails;
    bool isCheckuotAllowed = false;

    /// <summary>
    /// Mirrors the checkout mom to face the other way, then moves her and the players 25 units
    /// right over 5 s (25 / 5); the players' tween finishing loads RoadScene.
    /// </summary>
    void GoHomeAnimation() {
        var speedFactor = 25f;

        momControllerOfKasa.transform.localScale = new Vector3(
            momControllerOfKasa.transform.localScale.x * -1, 
            momControllerOfKasa.transform.localScale.y,
            momControllerOfKasa.transform.localScale.z);
        peppaController.Move();
        dadController.Move();
        momControllerOfKasa.SlowMove();
        
        momControllerOfKasa.transform.DOMoveX(playersGroup.transform.position.x + speedFactor, speedFactor / 5f);
        playersGroup.transform.DOMoveX(playersGroup.transform.position.x + speedFactor, speedFactor / 5f).SetEase(Ease.InOutSine).OnComplete((() => {
			
		     SceneLoader.Instance.SwitchToScene(Scenes.RoadScene);
		}));
    }

    /// <summary>
    /// One-shot guard so the department handover in CheckTheDistanceToDepartment starts only once.
    /// </summary>
    private bool end = false;
}
