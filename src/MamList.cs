/*
 * Shows mum's shopping list one department at a time. Init loads the active departments from
 * GameTaskController and resets the index. Each InitLsit call hides every row, fills rows for the
 * department at numActivList, advances the index and returns true; it returns false when the
 * departments are used up or the department is not one of the three handled. Close slides the list
 * off, reparents it to mamParent and raises OnClose with InitLsit's result, so each close prepares
 * the next department.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MamList : MonoBehaviour {
    public Transform armParent;
    public Transform SetObjectsInList;
    public GameObject button;
    public Transform mamParent;
    private Vector3 positionDef;
    private Vector3 rotationDef;
    private Vector3 scaleDef;
    private List<EnumsOfGame.Department> listActiveDepartments;
    /// <summary>
    /// After a successful InitLsit this points one past the department just shown.
    /// </summary>
    private int numActivList;

    public delegate void ListcloseDelegate(bool repeat);
    public static event ListcloseDelegate OnClose;
    public Transform GetObjectsInList
    {
        get { return SetObjectsInList; }
    }
    /// <summary>
    /// Returns the department shown last; for example, after the first list numActivList is 1, so
    /// element 0 comes back. Past the end it falls back to element 0. At least one successful
    /// InitLsit is expected before reading it.
    /// </summary>
    public EnumsOfGame.Department ActiveDepartmentsList
    {
        get
        {
            if (numActivList <= listActiveDepartments.Count)
                return listActiveDepartments[numActivList-1];
            else
                return listActiveDepartments[0];
        }
    }

    public void ButtonEnable()
    {
        button.SetActive(true);
    }

    public void OnEnable()
    {
        // The local pose is captured on every enable: Binding restores position and rotation, and
        // Close restores the scale.
        positionDef = transform.localPosition;
        rotationDef = transform.localRotation.eulerAngles;
        scaleDef = transform.localScale;
        button.SetActive(false);
    }

    public void Binding()
    {
        transform.parent = armParent;
        transform.localPosition = positionDef;
        // A zero-duration DOTween rotation applies the stored angles at once.
        transform.DOLocalRotate(rotationDef, 0);
    }

    public void Close()
    {
        button.SetActive(false);
        // The repeat flag passed to OnClose is true only when another department's list was
        // filled.
        transform.DOMoveX(-15,0.5f,false).OnComplete(() => {
            transform.localScale = scaleDef;
            transform.parent = mamParent;
            OnClose(InitLsit());
            });
        
        
    }

    public bool InitLsit()
    {
        // Hiding every row first clears rows left from a longer earlier list; SetObjectsInList
        // needs at least as many children as the largest department has items.
        for (int i = 0; i < SetObjectsInList.childCount; i++)
        {
            SetObjectsInList.GetChild(i).gameObject.SetActive(false);
        }
        
        if (numActivList >= listActiveDepartments.Count)
        {
            return false;
            
        }

        // Main rows show only the sprite and child 2. The other two departments show a count in
        // child 1, for example " = 3", and hide child 2.
        if (listActiveDepartments[numActivList] == EnumsOfGame.Department.Main)
        {
            List<Sprite> sprites = new List<Sprite>();
            sprites = GameTaskController.Instance.GetTaskByDepartment<Sprite>(listActiveDepartments[numActivList]);
            for (int i = 0; i < sprites.Count; i++)
            {
                SetObjectsInList.GetChild(i).gameObject.SetActive(true);
                SetObjectsInList.GetChild(i).GetChild(0).GetComponent<Image>().sprite = sprites[i];
                SetObjectsInList.GetChild(i).GetChild(1).gameObject.SetActive(false);
                SetObjectsInList.GetChild(i).GetChild(2).gameObject.SetActive(true);
            }
            numActivList++;

            return true;
        }

        if (listActiveDepartments[numActivList] == EnumsOfGame.Department.CheeseAndMeat)
        {
            List<GameTaskController.StructTask> structTasks = new List<GameTaskController.StructTask>();
            structTasks = GameTaskController.Instance.GetTaskByDepartment<GameTaskController.StructTask>(listActiveDepartments[numActivList]);
            for (int i = 0; i < structTasks.Count; i++)
            {
                SetObjectsInList.GetChild(i).gameObject.SetActive(true);
                SetObjectsInList.GetChild(i).GetChild(0).GetComponent<Image>().sprite = structTasks[i].sprite;
                SetObjectsInList.GetChild(i).GetChild(1).gameObject.SetActive(true);
                SetObjectsInList.GetChild(i).GetChild(1).GetComponent<Text>().text = " = " + structTasks[i].count;
                SetObjectsInList.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
            numActivList++;

            return true;
        }

        if (listActiveDepartments[numActivList] == EnumsOfGame.Department.FruitAndVegetable)
        {
            List<GameTaskController.StructTask> structTasks = new List<GameTaskController.StructTask>();
            structTasks = GameTaskController.Instance.GetTaskByDepartment<GameTaskController.StructTask>(listActiveDepartments[numActivList]);
            for (int i = 0; i < structTasks.Count; i++)
            {
                SetObjectsInList.GetChild(i).gameObject.SetActive(true);
                SetObjectsInList.GetChild(i).GetChild(0).GetComponent<Image>().sprite = structTasks[i].sprite;
                SetObjectsInList.GetChild(i).GetChild(1).gameObject.SetActive(true);
                SetObjectsInList.GetChild(i).GetChild(1).GetComponent<Text>().text = " = " + structTasks[i].count;
                SetObjectsInList.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
            numActivList++;

            return true;
        }
        
        // An unhandled department does not advance the index, so later calls keep returning false.
        return false;
    }

    public void Init()
    {
        numActivList = 0;
        // Must run before InitLsit or ActiveDepartmentsList, which both read this list.
        listActiveDepartments = GameTaskController.Instance.GetListActiveDepartments;
        
    }

}
