/*
 * Holds the department's task list and per-product sprites and answers lookups on them. A product
 * ID is an index into allProductsMeat or allProductsCheese, chosen by product type. Each entry
 * carries a table sprite, a shelf sprite and a list of slice sprites. Tasks are value structs, so
 * marking one completed means copying it, setting the flag and storing it back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MeatAndCheeseLoacationController : MonoBehaviour
{
    [Header("=== Taskes ===")]
    public List<StructTask> task;
    public TaskTable taskTable;

    [System.Serializable]
    public struct StructTask
    {
        public int ID;
        public EnumsOfGame.TypeProduct type;
        /// <summary>
        /// Required amount, returned by GetWeightOfTask.
        /// </summary>
        public int count;
        public bool isCompleted;
    }

    [System.Serializable]
    public struct AllProductsSprite
    {
        public Sprite table;
        public Sprite shelf;
        /// <summary>
        /// Slice sprites by size; index 0 is the one shown in the trolley.
        /// </summary>
        public List<Sprite> slices;
    }
    [Header("=== Product sprites ===")]
    public List<AllProductsSprite> allProductsMeat;
    public List<AllProductsSprite> allProductsCheese;


    [Header("=== Trolley ===")]
    public TrolleyControllerInMeatDepartment trolley;
    public TrolleyController trolleyMain;
    public Transform trolleyPlace;



    public TaskTable GetTaskTable { get { return taskTable; } }
    /*=====Methods==========*/
    public Sprite GetSpriteByIdForTable(int id, EnumsOfGame.TypeProduct type)
    {
        // Types other than cheese and meat get null from this getter and the other sprite getters.
        if (type == EnumsOfGame.TypeProduct.Cheese)
        {
            return allProductsCheese[id].table;
        }
        else if (type == EnumsOfGame.TypeProduct.Meat)
        {
            return allProductsMeat[id].table;
        }
        return null;
    }
    public Sprite GetSpriteByIdForShelf(int id, EnumsOfGame.TypeProduct type)
    {
        if (type == EnumsOfGame.TypeProduct.Cheese)
        {
            return allProductsCheese[id].shelf;
        }
        else if (type == EnumsOfGame.TypeProduct.Meat)
        {
            return allProductsMeat[id].shelf;
        }
        return null;
    }
    public Sprite GetSpriteByIdForTRolley(int id, EnumsOfGame.TypeProduct type)
    {
        if (type == EnumsOfGame.TypeProduct.Cheese)
        {
            return allProductsCheese[id].slices[0];
        }
        else if (type == EnumsOfGame.TypeProduct.Meat)
        {
            return allProductsMeat[id].slices[0];
        }
        return null;
    }
    public Sprite GetSpriteBySizeOfSlice(int id, EnumsOfGame.TypeProduct type, int size)
    {
        if (type == EnumsOfGame.TypeProduct.Cheese)
        {
            return allProductsCheese[id].slices[size];
        }
        else if (type == EnumsOfGame.TypeProduct.Meat)
        {
            return allProductsMeat[id].slices[size];
        }
        return null;
    }

    public int GetWeightOfTask(int id, EnumsOfGame.TypeProduct type)
    {
        // The first task with this type and ID wins; the result is 0 when none matches.
        for (int i = 0; i < task.Count; i++)
        {
            if (task[i].type == type)
            {
                if (task[i].ID == id)
                {
                    return task[i].count;
                }
            }
        }
        return 0;
    }
    public void TaskCompleted(int id, EnumsOfGame.TypeProduct type)
    {
        for (int i = 0; i < task.Count; i++)
        {
            if (task[i].ID == id)
            {
                if (task[i].type == type)
                {
                    // The list indexer returns a copy of the struct, so the copy is flagged and
                    // appended in place of the original, which moves completed tasks to the end of
                    // the list.
                    var _task = task[i];
                    _task.isCompleted = true;
                    task.RemoveAt(i);
                    task.Add(_task);
                }
            }
        }
    }

    public bool CheckForCompletionTasks()
    {
        int adder = 0;
        for (int i = 0; i < task.Count; i++)
        {
            if (task[i].isCompleted)
            {
                adder++;
            }
        }
        // An empty task list counts as complete, since 0 equals the count.
        if (adder == task.Count)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The loop is bounded by the count of the list for the given type; an unknown sprite gives -1.
    /// </summary>
    public int GetIdBySprite(Sprite sprite, EnumsOfGame.TypeProduct type)
    {
        for (int i = 0; i < (type == EnumsOfGame.TypeProduct.Meat ? allProductsMeat.Count : allProductsCheese.Count); i++)
        {
            // Matching is by shelf sprite reference, and the first index found is returned.
            if (type == EnumsOfGame.TypeProduct.Cheese)
            {
                if (allProductsCheese[i].shelf == sprite)
                {
                    return i;
                }
            }
            if (type == EnumsOfGame.TypeProduct.Meat)
            {
                if (allProductsMeat[i].shelf == sprite)
                {
                    return i;
                }
            }
        }
        return -1;
    }
}
