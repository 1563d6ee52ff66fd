/*
 * Sets up and ends the meat and cheese department scene. Awake publishes the instance as a static
 * singleton that shelf items and products call into. Start reads whether George is shown and
 * builds the task list from the department's tasks. It swaps in a trolley saved from an earlier
 * scene if there is one, then hands the tasks to the task table and fills the shelves. The list
 * must exist before those last two steps. EndAnimation sets the end flag and walks the characters
 * off while the camera pans, then saves the trolley and loads the slicing scene.
 */
using DG.Tweening;
using FenveFen;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Event = Spine.Event;
using Random = UnityEngine.Random;

public class MeatAndCheeseDepartmentController : MeatAndCheeseLoacationController
{
    public static MeatAndCheeseDepartmentController Instance;

    [Header("=== Shelfes ===")]
    public List<ShelfesController> shelfes;
    [Header("=== Prefabs ===")]
    public GameObject prefabProduct;
    [Header("=== Animations ===")]
    public SkeletonAnimation georg;
    public SkeletonAnimation hippo;
    public SkeletonAnimation dad;
    public Transform players;

    private StructTask _tmpObj;

    /// <summary>
    /// Once true, shelf items stop spawning new products.
    /// </summary>
    public bool end { get; set; }
    public GameObject PrefabProduct
    {
        get
        {
            return prefabProduct;
        }
    }

    public TrolleyControllerInMeatDepartment Trolley
    {
        get
        {
            return trolley;
        }
    }

    /*=====Methods==========*/
    public int GetNumberProductOfTask(EnumsOfGame.TypeProduct type, int numberProduct)
    {
        // Returns the index of the last task with this type and ID, or -1 when none matches.
        int num = -1;
        for(int i =0;i<task.Count;i++)
        {
            if(task[i].type == type)
            {
                if(task[i].ID == numberProduct)
                {
                    num = i;
                }
            }
        }
        return num;
    }

    public bool ContainsInTask(int id, EnumsOfGame.TypeProduct typeP)
    {
        for(int i = 0; i < task.Count; i++)
        {
            if(task[i].ID == id)
            {
                if (task[i].type == typeP)
                    return true;
                
            }
        }
        return false;
    }

    /*=====Awake==========*/
    public void Awake()
    {
        Instance = this;
    }

    /*=====Private methods==========*/
    private List<int> GetListSpecialNumber(int numtask)
    {
        List<int> list = new List<int>();
        int count = 1;
        int number;
        // The list holds correctAmount numbers: the task's ID followed by the next five, wrapping
        // from past maxNum back to 0, then shuffled. For example, ID 6 gives 6, 7, 8, 0, 1, 2 in
        // random order.
        int correctAmount = 6;
        int maxNum = 8;
        number = task[numtask].ID;
        list.Add(number);
        count++;
        number++;
        while (count <= correctAmount)
        {
                if (number > maxNum)
                {
                    number = 0;
                }
                list.Add(number);
                count++;
                number++;
        }
        list = FenveFen.Utils.Shuffle(list);
        return list;
    }   

    private void FillShelves()
    {
        List<int> listNumberShelf = new List<int>();
        int k = 0;
        // Shelf i is paired with the first task of its type, so there must be at least as many
        // shelves as tasks; a shelf with no matching task is left unfilled.
        for(int i = 0; i<task.Count;i++)
        {
            for(int j = 0;j<task.Count;j++)
            {
                if (shelfes[i].Get_Type == task[j].type)
                {
                    listNumberShelf = GetListSpecialNumber(j);
                    shelfes[i].Fill(listNumberShelf);
                    // Clearing after Fill leaves the shelf intact, since each shelf item stores
                    // its number as an int.
                    listNumberShelf.Clear();
                    break;
                }
            }
        }
    }

    public void GoToSlicer()
    {
        EndAnimation();
    }

    private void StartAnimations()
    {
       
    }

    void EndAnimation()
    {
        // Set first so taps made during the exit animation spawn no products.
        end = true;
        dad.state.SetAnimation(0, "WalkIndepartment", true);
        hippo.state.SetAnimation(0, "Walk", true);

        // Players walk to x = -7 in 3 s, then the camera pans to x = 17 while they move to x = 8,
        // both over 5 s.
        players.DOMoveX(-7, 3).SetEase(Ease.Linear).OnComplete(() => {
            Camera.main.transform.DOMoveX(17, 5).SetEase(Ease.OutQuad);
            players.DOMoveX(8, 5).SetEase(Ease.InQuad).OnComplete(() => {
                dad.state.SetAnimation(0, "IdleLong1", true);
                hippo.state.SetAnimation(0, "IdleLong1", true);
                // After a 1 s pause the trolley object is buffered for the next scene before
                // switching to it.
                var sdf = DOVirtual.DelayedCall(1, () => {
                    BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, trolley.gameObject);
                    SceneLoader.Instance.SwitchToScene(Scenes.SlicingScene);
                });
            }); 
        });
    }
    /*=====Private methods==========*/
    private void TrolleyInit()
    {
        var trolleyObj = BufferGameObjects.Instance.GetObject(BufferGameObjects.SaveObjects.trolley);
        // With no buffered trolley, the one placed in the scene stays in use.
        if (trolleyObj != null)
        {
            Destroy(trolley.gameObject);
            // Replaces the scene's trolley with a copy of the buffered one, placed at the trolley
            // spot at 0.8 scale.
            trolley = (Instantiate(trolleyObj, trolleyPlace) as GameObject).GetComponent<TrolleyControllerInMeatDepartment>();
            trolley.gameObject.SetActive(true);
            trolley.transform.localPosition = Vector2.zero;
            trolley.transform.localScale = Vector2.one * .8f;
        }
    }
    private void InitTaskList()
    {
        task = new List<StructTask>();
        var tasksPull = GameTaskController.Instance.GetTaskByDepartment<GameTaskController.StructTask>(EnumsOfGame.Department.CheeseAndMeat);
        for (int i = 0; i < tasksPull.Count; i++)
        {
            // Task IDs are indexes into the sprite lists, found by matching the task's sprite
            // against shelf sprites; an unknown sprite yields -1.
            _tmpObj.ID = GetIdBySprite(tasksPull[i].sprite, tasksPull[i].type);
            _tmpObj.type = tasksPull[i].type;
            _tmpObj.count = tasksPull[i].count;
            // _tmpObj is a struct, so each Add stores a separate copy.
            task.Add(_tmpObj);
        }
    }

    private bool georgeIsActive;
    private void Start()
    {
        AudioController.PlayMusic("Loop 21 song");
        // Without a stored value the flag stays false and George is hidden.
        if (BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive) != null)
        {
            georgeIsActive = (bool)BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive);
        }

        if (georgeIsActive)
        {
            georg.gameObject.SetActive(true);
        }
        else
        {
            georg.gameObject.SetActive(false);
        }


        InitTaskList();
        TrolleyInit();
        taskTable.Init(task, this);
        FillShelves();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
