/*
 * Fills each task row from a task list: the icon goes in child 0, the count in child 1, and child
 * 2 is the tick. The rows then grow in one after another. The PutAmark overloads tick every row
 * whose icon matches. The meat overload of Init stores the controller that PutAmark by id needs,
 * so it must run first; the key overload compares the key with the icon sprite's name.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Таблица со списком товаров, который будет выполняться на этом уровне
/// </summary>
public class TaskTable : MonoBehaviour
{
     public List<GameObject> taskObjects;
     MeatAndCheeseLoacationController _baseController;
	
	/*
     * Инциализация задачи (количества и виды продуктов)
	 */
     public void Init(List<MeatAndCheeseLoacationController.StructTask> task, MeatAndCheeseLoacationController baseController)
	{		
		_baseController = baseController;
		// Runs over taskObjects, so the task list needs at least as many entries as there are
		// rows.
		for (int i = 0; i < taskObjects.Count; i++)
		{
			taskObjects[i].transform.GetChild(0).GetComponent<Image>().sprite = baseController.GetSpriteByIdForTable(task[i].ID, task[i].type);					
			taskObjects[i].transform.GetChild(1).GetComponent<Text>().text = task[i].count.ToString();
			taskObjects[i].name = task[i].ID.ToString();
		}

		float durationScale = 0.5f;
		float delay = 0.5f;

		for (int i = 0; i < taskObjects.Count; i++)
		{
			taskObjects[i].transform.localScale = Vector3.zero;
			// Row i starts at 0.5 + 1.0*i seconds, so at 0.5, 1.5 and 2.5; the punch starts 0.5 s
			// later, just as the scale-up ends.
			taskObjects[i].transform.DOScale(Vector3.one * 1.3f, durationScale).SetDelay(delay + (delay + durationScale) * i);
			taskObjects[i].transform.DOPunchScale(Vector3.one * 1.6f, durationScale, 3, 0f).SetDelay(delay + (delay + durationScale) * i + 0.5f);
		}
	}

	/*
     * Инциализация задачи (количества и виды продуктов)
	 */	
    public void Init(List<VegetablesAndFruitsSceneController.StructTask> task)
	{		
		for (int i = 0; i < taskObjects.Count; i++)
		{
			taskObjects[i].transform.GetChild(0).GetComponent<Image>().sprite = task[i].sprite;					
			taskObjects[i].transform.GetChild(1).GetComponent<Text>().text = task[i].count.ToString();
			taskObjects[i].name = task[i].key;
		}

		float durationScale = 0.5f;
		float delay = 1f;

		for (int i = 0; i < taskObjects.Count; i++)
		{
			taskObjects[i].transform.localScale = Vector3.zero;
			// Here row i starts at 1 + 1.5*i seconds, so at 1, 2.5 and 4.
			taskObjects[i].transform.DOScale(Vector3.one * 1.4f, durationScale).SetDelay(delay + (delay + durationScale) * i);
			taskObjects[i].transform.DOPunchScale(Vector3.one * 2f, durationScale, 3, 0f).SetDelay(delay + (delay + durationScale) * i + 0.5f);
		}
	}

	public void PutAmark(int id, EnumsOfGame.TypeProduct type)
	{
		float durationScale = 0.5f;
		AudioController.PlaySound("din");
		for (int i = 0; i < taskObjects.Count; i++)
		{
			// Matching is by sprite reference. Every matching row is ticked, and the sound plays
			// even when nothing matches.
			if (_baseController.GetSpriteByIdForTable(id, type) == taskObjects[i].transform.GetChild(0).GetComponent<Image>().sprite)
			{
				taskObjects[i].transform.DOPunchScale(Vector3.one * 1.3f, durationScale, 3, 0f).OnComplete(()=> 
				{
				});
				taskObjects[i].transform.GetChild(2).gameObject.SetActive(true);
			}
		}
	}

	public void PutAmark(string key)
	{
		float durationScale = 0.5f;
		AudioController.PlaySound("din");
		for (int i = 0; i < taskObjects.Count; i++)
		{
			// Compares against the icon sprite's name, not the row name that Init set from the
			// key.
			if (key == taskObjects[i].transform.GetChild(0).GetComponent<Image>().sprite.name)
			{
				taskObjects[i].transform.DOPunchScale(Vector3.one * 1.3f, durationScale, 3, 0f).OnComplete(() =>
				{
				});
				taskObjects[i].transform.GetChild(2).gameObject.SetActive(true);
			}
		}
	}

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
