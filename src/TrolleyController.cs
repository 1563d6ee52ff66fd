/*
 * Runs the shopping cart. Goods are kept in goodsInTrolley, and each one rests on a placeholder
 * that moves between freePlaceHolders and filledPlaceHolders, while TrolleyPlaceHolders keeps the
 * complete set. init has to run first to build the placeholder lists and the owner dictionary, and
 * release destroys the goods and clears those lists. toggleUI opens an overlay that moves goods to
 * UI slots and freezes the world; closing it puts them back, repairs the placeholder lists and
 * updates task progress in PlaygroundController. During the checkout animation, each touch sends
 * the last good to the register.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using FenveFen;
using DG.Tweening;

public class TrolleyController : InputBase
{
	private static bool created=false;

	/// <summary>
	/// isHasRoom compares the cart count against this limit. Once the limit is reached,
	/// getFreePlaceHolder applies the playground's full-cart rule.
	/// </summary>
	public int maxCapacity = 6;
	public List<GoodController> goodsInTrolley;
	public List<GameObject> freePlaceHolders=new List<GameObject>();
	public GameObject placeholdersGroup;
	public List<GameObject> filledPlaceHolders=new List<GameObject>();
	public GameObject trolleyUIPlaceholdersGroup;
	public List<GameObject> trolleyUIPlaceholders;
	public List<GameObject> TrolleyPlaceHolders=new List<GameObject>();
	public Transform extraPlaceholder;
	public GameObject trolleyUiBackground;
	public BoxCollider2D closeUIZone;
	public Dictionary<GoodController,string> goodsAndOwner;

	public bool isActive { get; set;}

	public bool isNoRoomInTrolley { get; set;}

	private void Awake()
	{
	}

	/// <summary>
	/// Returns 0 when the list has not been assigned.
	/// </summary>
	public int GetCountObjectInTrolley()
	{
		if (goodsInTrolley != null)
			return goodsInTrolley.Count;
		else 
			return 0;
	}



	public Dictionary<GoodController,string> GetOwners
	{
		get{
			return goodsAndOwner;
		}
	}

	public bool isUiOpened { get; private set;}


	/// <summary>
	/// Pauses the goods' tweens. defrost kills those tweens instead of resuming them.
	/// </summary>
	public void freeze()
	{
		foreach (GoodController good in goodsInTrolley)
		{
		    if(good!=null)
			   good.transform.DOPause();
		}
	}

	/// <summary>
	/// After killing tweens, it reparents the goods onto their filled placeholders and turns the
	/// cart collider back on.
	/// </summary>
	public void defrost()
	{
		foreach (GoodController good in goodsInTrolley)
		{
			if(good!=null)
				good.transform.DOKill();
		}

		moveGoodsFromUIToTrolley();
		GetComponent<Collider2D>().enabled=true;
	}

	public void freePlaceHolder(GoodController item)
	{
		if (item == null)
			return;

		for (int i=0; i<goodsInTrolley.Count; i++)
		{
			if (i < goodsInTrolley.Count && goodsInTrolley[i]!=null && goodsInTrolley[i].Equals(item)) 
				goodsInTrolley.RemoveAt(i); 

		}

		// The parent has to be read before the reparenting below, because that placeholder is the
		// one returned to the free list.
		GameObject itemPlaceHolder = item.transform.parent.gameObject;
		item.transform.parent =  PlaygroundController.Instance.gameObject.transform;

		// The placeholder this item sat on is freed.
		if (filledPlaceHolders.Remove(itemPlaceHolder))
			freePlaceHolders.Add (itemPlaceHolder);

		// The good flies toward local (-10, 10) over 0.1 s and is destroyed when the move
		// finishes.
		item.transform.DOLocalMoveX(-10,0.1f);
		item.transform.DOLocalMoveY (10,0.1f).OnComplete(() => 
		{
			if(item!=null)
			   Destroy(item.gameObject);

			item.boxCollder2d.enabled=true;
		});   
		// Only the first task entry with a matching name is undone: its dash is hidden, the
		// in-cart task count drops by one, and completion is checked again.
		for (int i=0;i<PlaygroundController.Instance.taskGoodsList.Count;i++)
		{
			if (PlaygroundController.Instance.taskGoodsList[i].name==item.name)
			{
				PlaygroundController.Instance.taskDashesList[i].transform.localScale = new Vector3(0, 0, 0);
				PlaygroundController.Instance.TaskGoodsInTrolleyCount--;
				PlaygroundController.Instance.CheckIfTaskComplete();
				break;
			}
		}
		// Once the cart is empty, toggleUI runs; with the overlay open, that closes it.
		if (goodsInTrolley.Count == 0)
			toggleUI ();
	}

	/// <summary>
	/// Decides where a new good should sit. When the cart is full, PopOutFirst evicts the oldest
	/// good (index 0), flies it off, destroys it and returns its placeholder for reuse, and every
	/// other setting returns extraPlaceholder. When there is room, a good whose name matches one
	/// already in the cart also gets extraPlaceholder; otherwise a random free placeholder is moved
	/// into the filled list and returned.
	/// </summary>
	public GameObject getFreePlaceHolder(GoodController similar)
	{
		if (!isHasRoom())
		{
			GameObject buff;
			switch (PlaygroundController.Instance.TrolleyControl)
			{
			    case PlaygroundController.fullTrolleyAction.PopOutFirst:
				   buff = goodsInTrolley[0].transform.parent.gameObject;
				   goodsInTrolley[0].transform.parent = gameObject.transform;
					GoodController temp = goodsInTrolley[0];
					goodsAndOwner.Remove(temp);
				   temp.transform.DOMoveX(-5,0.5f);
				   temp.transform.DOMoveY (10,0.5f).OnComplete(() => 
				   {
						Destroy(temp.gameObject);
				   });
				   goodsInTrolley.RemoveAt(0);
				   return buff;
			    case PlaygroundController.fullTrolleyAction.PutBack:
				  return extraPlaceholder.gameObject;
				default:
				  return extraPlaceholder.gameObject;
			}
		}
		else 
		{
			foreach (GoodController good in goodsInTrolley)
			{
				if (good!=null && similar.name == good.name) 
					return extraPlaceholder.gameObject;
			}
			int freegoodPlaceHolderIndex = UnityEngine.Random.Range(0,freePlaceHolders.Count); 
			filledPlaceHolders.Add(freePlaceHolders[freegoodPlaceHolderIndex]);
			GameObject ret = freePlaceHolders[freegoodPlaceHolderIndex];
			freePlaceHolders.RemoveAt(freegoodPlaceHolderIndex); 
			return ret;
		} 
	}

	public void AddExtraGoods(GoodController obj, string owner)
	{
		// Unlike addToTrolley, which quietly drops the good when the cart is full, this appends
		// with no capacity check.
		goodsInTrolley.Add(obj);
	}

	public void addToTrolley(GoodController obj, string owner)
	{
		if (isHasRoom())
		{
			goodsInTrolley.Add(obj);
		}
	}

	/// <summary>
	/// The limit is maxCapacity.
	/// </summary>
	public bool isHasRoom()
	{
		if (goodsInTrolley.Count < maxCapacity)
			return true;
		return false;
	}

	/// <summary>
	/// Good i moves to UI slot i, so trolleyUIPlaceholders must hold at least as many slots as
	/// there are goods. Running tweens are killed first so they do not fight the new move and
	/// rotation. The interface sorting layer and z of -5 draw the goods with the overlay.
	/// </summary>
	public void moveGoodsFromTrolleyToUI()
	{
		foreach (GoodController good in goodsInTrolley)
		{
			if(good!=null)
			   good.transform.DOKill();
		}
		for (int i=0; i<goodsInTrolley.Count; i++)
		{
			if(goodsInTrolley[i]!=null)
			{
				goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingLayerName = "interface";
				goodsInTrolley[i].transform.DORotate(new Vector3(0, 0, 0), 0.3f);
			    goodsInTrolley[i].transform.DOMove(new Vector3(trolleyUIPlaceholders[i].transform.position.x,trolleyUIPlaceholders[i].transform.position.y,-5), 0.3f);
			}
		}
	}
	/// <summary>
	/// Reverses the UI move index by index: good i is reparented to filledPlaceHolders[i], which
	/// depends on both lists sharing the same order. Goods past the filled count stay where they
	/// are. Each good gets a random tilt of 0 to 69 degrees, since the integer Range excludes its
	/// upper bound.
	/// </summary>
	public void moveGoodsFromUIToTrolley()
	{
		for (int i=0; i<goodsInTrolley.Count; i++)
		{
			if(goodsInTrolley[i]!=null && i<filledPlaceHolders.Count && i<goodsInTrolley.Count && filledPlaceHolders[i]!=null)
			{
				goodsInTrolley[i].transform.parent = filledPlaceHolders [i].transform;	
				goodsInTrolley[i].transform.DOLocalMove(new Vector3(0, 0, 0), 0.3f);
				goodsInTrolley[i].transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 70)), 0.3f);
				goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingLayerName = "Default";
			}
		}
	}

	public void setTouchGoodsInTrolley(bool state)
	{
		foreach (GoodController good in goodsInTrolley)
		{
			if (good!=null)
				good.GetComponent<Collider2D>().enabled=state;
		}
	}

	public void setTouchAllGoods(bool state)
	{
		foreach (GoodController good in PlaygroundController.Instance.allGoodsList)
		{
			if (good!=null)
				good.GetComponent<Collider2D>().enabled=state;
		}
	}

	/// <summary>
	/// Removes every cart good from the playground's animatedObjects. The i-- after RemoveAt keeps
	/// the following entry from being skipped.
	/// </summary>
	private void updateAnimatedList()
	{

		for (int i=0; i<PlaygroundController.Instance.animatedObjects.Count; i++)
		{
			for (int j=0; j<goodsInTrolley.Count; j++)
			{
				// A cart good never goes back to a shelf, so it leaves the animated list.
				if (PlaygroundController.Instance.animatedObjects[i].Equals(goodsInTrolley[j])) 
				{
					PlaygroundController.Instance.animatedObjects.RemoveAt (i--);
					break;
				}
			}
		}
	}

	private void updateTaskList()
	{
		// Task dashes are all hidden only when the cart is empty.
		if (goodsInTrolley.Count == 0)
			foreach (GameObject task in PlaygroundController.Instance.taskDashesList)
		{
			task.transform.localScale = Vector3.zero;		
		}
	}

	/// <summary>
	/// Repairs placeholder bookkeeping. Filled placeholders with no child go back to the free list.
	/// If the cart count still differs from the filled count, all placeholders are reset and good i
	/// is reassigned to TrolleyPlaceHolders[i].
	/// </summary>
	private void CheckIfGoodsCountNotEqualPlacehldrs()
	{
		// Empty placeholders go back to the free list.
		for (int i=0; i<filledPlaceHolders.Count; i++)
		{
			if (filledPlaceHolders[i].transform.childCount == 0) {
				freePlaceHolders.Add (filledPlaceHolders [i]);
				filledPlaceHolders.RemoveAt (i--);
			}
		}
		if (goodsInTrolley.Count!=filledPlaceHolders.Count)
		{
			filledPlaceHolders.Clear();
			freePlaceHolders.Clear();
			foreach (GameObject trolleyPlaceholder in TrolleyPlaceHolders)
			{
				freePlaceHolders.Add(trolleyPlaceholder);
			}
			for (int i=0; i<goodsInTrolley.Count; i++)
			{
			 if(goodsInTrolley[i]!=null)
			 {
				goodsInTrolley[i].transform.parent = TrolleyPlaceHolders[i].transform;	
				goodsInTrolley[i].transform.DOLocalMove(new Vector3(0, 0, 0), 0.3f);
				goodsInTrolley[i].transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 70)), 0.3f);
				goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingLayerName = "Default";
				// freePlaceHolders was just refilled in TrolleyPlaceHolders order, so
				// freePlaceHolders[i] is the placeholder this good was parented to. With 3 goods
				// and 6 placeholders, filled ends as p0 to p2 and free as p3 to p5.
				filledPlaceHolders.Add(freePlaceHolders[i]);
				if (i==goodsInTrolley.Count-1)
				{
					// The first i+1 free placeholders are now filled.
					for (int j=0;j<=i;j++)
					{
					 if(freePlaceHolders.Count>0)
					   freePlaceHolders.RemoveAt(0);
					}
				}
			  }
			}
		}
	}
	/// <summary>
	/// Does anything only in the main department scene while isActive is true. Opening blocks
	/// touch, scales up the overlay background, moves goods to UI slots and freezes the world; 0.4
	/// s later it sets isUiOpened, but only if the cart still holds goods. Closing clears
	/// isUiOpened at once, restores goods and placeholders, and re-enables touch after 0.4 s.
	/// </summary>
	public void toggleUI()
	{
		if (SceneLoader.Instance.GetTargetScene()==Scenes.MainDepartmentScene && isActive)
		{	
			// The cart collider stays off during the transition, and the delayed calls switch it
			// back on.
			GetComponent<Collider2D>().enabled=false;
			PlaygroundController.Instance.fullGui.transform.localScale=new Vector3(0,0,0);
			for (int i=0; i<goodsInTrolley.Count; i++)
			{
				// The i-- compensates for the shift caused by RemoveAt, and pruning keeps indices
				// lined up with the UI slots.
				if (goodsInTrolley[i]==null)
				goodsInTrolley.RemoveAt(i--);
			}
			bool checkState=isUiOpened;
			switch (checkState)
			{
			  case false:
				PlaygroundController.Instance.isTouchEnabled=false;
				DOVirtual.DelayedCall(0.4f,()=>
				{	 
					if (goodsInTrolley.Count!=0)
					{
						isUiOpened = true;
						GetComponent<Collider2D>().enabled=true;
						PlaygroundController.Instance.isTouchEnabled=true;
					}
				  setTouchGoodsInTrolley(true);
				});
				PlaygroundController.Instance.fullGui.SetActive(false);
				setTouchAllGoods(false);
				updateTaskList();
				moveGoodsFromTrolleyToUI();
				AudioController.PlaySound("buublePop", false);
				PlaygroundController.Instance.trolleyUIBackground.transform.DOScale(new Vector3(1f,0.9f,0), 0.3f).SetEase(Ease.OutBack).OnComplete(()=>
				{
					setTouchGoodsInTrolley(true);
				});
				PlaygroundController.Instance.SetGameState(PlaygroundController.GameStates.PlayingOpenUi);
				PlaygroundController.Instance.FreezeWorld();
				PlaygroundController.Instance.HideGoToChekOutButton();
				break;
			  case true:
				isUiOpened = false;
				PlaygroundController.Instance.isTouchEnabled=false;
				DOVirtual.DelayedCall(0.4f,()=>
				{	 
					if (goodsInTrolley.Count!=0)
						GetComponent<Collider2D>().enabled=true;
					PlaygroundController.Instance.isTouchEnabled=true;
				});
				// Scheduled at 0.35 s, which is just before touch comes back at 0.4 s.
				DOVirtual.DelayedCall(0.35f,()=>
				{
					updateAnimatedList();
				});
				setTouchGoodsInTrolley(false);
				PlaygroundController.Instance.DefrostWorld();
				moveGoodsFromUIToTrolley();
				CheckIfGoodsCountNotEqualPlacehldrs();
			    updateTaskList();
				PlaygroundController.Instance.CheckIfTaskComplete();
				PlaygroundController.Instance.trolleyUIBackground.transform.DOScale(new Vector3(0f,0f,0), 0.3f).OnComplete(()=>
				{
					PlaygroundController.Instance.fullGui.SetActive(false);
					setTouchAllGoods(true);
				});
				// A failure while moving the two character transforms is caught and printed, so
				// the state change below still happens.
				try{
			           PlaygroundController.Instance.dadTranasform.DOLocalMoveY(0,0.2f);
			           PlaygroundController.Instance.georgeTranasform.DOLocalMoveY(0,0.2f);
				  }
				  catch
				  {
					print ("dad and George transforms Motherfuckerss!!");
				  }
				PlaygroundController.Instance.SetGameState(PlaygroundController.GameStates.Playing);
				break;
			}
		}
	}

	/// <summary>
	/// Handles two cases. On the road department while playing, a touch with goods in the cart
	/// toggles the overlay. During the checkout animation, the last good is offered to the register
	/// and removed from the list only if GoodGoToRegister returns true. In every other case,
	/// including right after the toggle, GoodGoToRegister receives null and 0.
	/// </summary>
	public override bool OnTouchDown(Vector2 point)
    {  
		if (goodsInTrolley.Count>0 && PlaygroundController.Instance.pastDepartament==EnumsOfGame.Department.Road && PlaygroundController.Instance.GetGameState==PlaygroundController.GameStates.Playing)
			toggleUI();
		if (goodsInTrolley.Count>0 && PlaygroundController.Instance.GetGameState==PlaygroundController.GameStates.CheckOutAnimatoin)
		{
			if (PlaygroundController.Instance.GoodGoToRegister(goodsInTrolley[goodsInTrolley.Count-1],goodsInTrolley.Count-1)==true)
				goodsInTrolley.RemoveAt(goodsInTrolley.Count-1);
		}
		else if(PlaygroundController.Instance!=null)
           PlaygroundController.Instance.GoodGoToRegister(null,0);
		return true;
	}

	public void Start()
	{
		// toggleUI stays inert until this flag is set.
		isActive=true;
	}

	/// <summary>
	/// Has to run before goods are placed. It fills the UI slots and the cart placeholders from
	/// child transforms, adding each cart placeholder to both freePlaceHolders and
	/// TrolleyPlaceHolders. Child order becomes the index order that the UI moves and the
	/// placeholder repair rely on.
	/// </summary>
	public void init()
	{
		goodsAndOwner = new Dictionary<GoodController, string>();
		foreach (Transform uiGoodPlaceholder in trolleyUIPlaceholdersGroup.transform)
		{
			trolleyUIPlaceholders.Add(uiGoodPlaceholder.gameObject);
		}
		foreach (Transform placeholder in placeholdersGroup.transform)
        {
			freePlaceHolders.Add(placeholder.gameObject);
            TrolleyPlaceHolders.Add(placeholder.gameObject);
        }
		isUiOpened=false;
		isNoRoomInTrolley = false;
		PlaygroundController.Instance.isTouchEnabled = true;
	}

	/// <summary>
	/// Destroys the cart goods and everything parented under extraPlaceholder, then empties the
	/// cart and placeholder lists. init rebuilds the placeholder lists.
	/// </summary>
	public void release()
	{
		foreach(GoodController good in goodsInTrolley)
		    if(good!=null)
		       Destroy(good.gameObject);
		foreach (Transform uiGood in extraPlaceholder.gameObject.transform)
		{
			Destroy(uiGood.gameObject);
		}
		goodsInTrolley.Clear();
		freePlaceHolders.Clear();
		filledPlaceHolders.Clear();
		TrolleyPlaceHolders.Clear();
	}

	/// <summary>
	/// In the main department scene, any touch or mouse-button press whose pointer position lies
	/// outside closeUIZone closes the overlay if it is open.
	/// </summary>
	void Update () 
	{
		{
		   if (SceneLoader.Instance.GetTargetScene()== Scenes.MainDepartmentScene)
		   {
			 if (Input.touchCount > 0 ||  Input.GetMouseButtonDown(0)||  Input.GetMouseButtonDown(1))
				{   
					if (!closeUIZone.OverlapPoint ((Vector2) (Camera.main.ScreenToWorldPoint (Input.mousePosition))) && isUiOpened)		   
					{   
						toggleUI();
					} 
				}
		   }
	    }
	}

}
