/*
 * Handles a product sprite that can be touched: Init picks its sprite from the parent shelf's
 * lists and sets up colliders, and OnTouchDown routes a touch by the current target scene. In the
 * main department scene, touchAction checks trolley room and task goods, then moveToFreePlacHolder
 * tweens the good, or a whole copy spawned from a heap piece, into a trolley place holder;
 * moveBackOnShelve returns it when that place holder is the "EXTRA" slot. In the vegetables and
 * fruits scene, a spawned copy is flown onto the active libra instead. All these paths share state
 * on PlaygroundController.Instance: the trolley, animatedObjects, allGoodsList and the task lists.
 */
using UnityEngine;
using DG.Tweening;
using FenveFen;

public class GoodController : InputBase
{
	/// <summary>
	/// Куски продукта
	/// </summary>
	public bool isShelvePiece;

	/// <summary>
	///  Ссылка на полку из которой был взят объект. Используется для получения списка спрайтов продуктов.
	/// </summary>
	public ShelveController parentShelve { get; set;}
	
	/// <summary>
	/// Кусок или целый продукт.
	/// </summary>
	public bool isHeap{ get; private set;}




    /// <summary>
    /// Raised by OnTouchDown for a good not in the trolley while the game is Playing; it is invoked
    /// directly, so it needs a subscriber by then.
    /// </summary>
    public static System.Action ClickGood;

	/// <summary>
	/// The origin place holder.
	/// </summary>
	public Transform originPlaceHolder{ get; private set;}

	/// <summary>
	/// The sprite renderer.
	/// </summary>
	public SpriteRenderer spriteRenderer { get; private set;}

	/// <summary>
	/// The box collder2d.
	/// </summary>
	public BoxCollider2D boxCollder2d{ get; private set;}


	

	private PlaygroundController.Players owner;
	public PlaygroundController.Players Owner{ 
		get {
			return owner;
		}
	}
	/// <summary>
	///  Продукт в корзине
	/// </summary>
	public bool inBag;

	/// <summary>
	/// When set, Init enables the PolygonCollider2D and disables the box collider, but
	/// adjustColliderSize still only resizes the box collider.
	/// </summary>
	public bool use_polygon_collider;

	void Awake ()
	{
		// Fetched early so the sprite is reachable before Init runs; Init fetches it again.
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Инициализация куска продукта
	/// </summary>
	/// <param name="nameObj">Если это кусок продукта - то выбирает его по имени. Или берет имя выбранное изначально</param>
	/// <param name="randomly">Рандомные куски продукта или обазначенные и прикрепленные к полке</param>
	public void Init ( string nameObj = "", bool randomly = false)
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		// boxCollder2d is assigned only here, so adjustColliderSize and the move methods need Init
		// to have run on that object first.
		boxCollder2d = GetComponent<BoxCollider2D>();

		if(use_polygon_collider)
		{
			PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
			collider.enabled = true;
			boxCollder2d.enabled = false;
		}
		

		// The parent at Init time becomes the return target for moveBackOnShelve, so a copy
		// spawned as a child of a shelf good returns to that good.
		originPlaceHolder = transform.parent;
		// Without a parent shelf, the sprite and isHeap are left untouched, so isHeap keeps its
		// default false.
		if (parentShelve != null) {
			// Bottles, fruits and vegetables count as heaps and draw from goodsHeapsSpritesList;
			// the other listed types draw from goodsSpritesList. An already assigned sprite is
			// never replaced.
			switch (parentShelve.type) {
			case PlaygroundController.ShelveTypes.Bottles:
			case PlaygroundController.ShelveTypes.Fruits:
			case PlaygroundController.ShelveTypes.Vegetable:
				isHeap = true;
				if (spriteRenderer.sprite == null) {
					// A random pick that may also land on a current task good.
					if (randomly) {
						spriteRenderer.sprite = parentShelve.goodsHeapsSpritesList [Random.Range (0, parentShelve.goodsHeapsSpritesList.Count)];
					} else if (nameObj == string.Empty) {
						int x = Random.Range (0, parentShelve.goodsHeapsSpritesList.Count);
						if (PlaygroundController.Instance.GetTask.Contains (parentShelve.goodsHeapsSpritesList [x].name)) {
							for (int i = 0; i < parentShelve.goodsHeapsSpritesList.Count; i++) {
								if (!PlaygroundController.Instance.GetTask.Contains (parentShelve.goodsHeapsSpritesList [i].name)) {
									x = i;
									break;
								}
							}
						}
						spriteRenderer.sprite = parentShelve.goodsHeapsSpritesList [x];
					} else {
						// With a name given, the first sprite of that name is used; if none
						// matches, the sprite stays null.
						for (int i = 0; i < parentShelve.goodsHeapsSpritesList.Count; i++) {
							if (parentShelve.goodsHeapsSpritesList [i].name == nameObj) {
								spriteRenderer.sprite = parentShelve.goodsHeapsSpritesList [i];
								break; 
							}
						}
					}
				}
				break;
			
			case PlaygroundController.ShelveTypes.Garden:
			case PlaygroundController.ShelveTypes.Toys:
			case PlaygroundController.ShelveTypes.Shoes:
			case PlaygroundController.ShelveTypes.Other:
				isHeap = false;
				// The same three-way choice as the heap branch, made over goodsSpritesList.
				if (spriteRenderer.sprite == null) {
					if (randomly) {
						spriteRenderer.sprite = parentShelve.goodsSpritesList [Random.Range (0, parentShelve.goodsSpritesList.Count)];
					} else if (nameObj == string.Empty) {
						int x = Random.Range (0, parentShelve.goodsSpritesList.Count);
						if (PlaygroundController.Instance.GetTask.Contains (parentShelve.goodsSpritesList [x].name)) {
							for (int i = 0; i < parentShelve.goodsSpritesList.Count; i++) {
								if (!PlaygroundController.Instance.GetTask.Contains (parentShelve.goodsSpritesList [i].name)) {
									x = i;
									break;
								}
							}
						}
						spriteRenderer.sprite = parentShelve.goodsSpritesList [x];
					} else {
						for (int i = 0; i < parentShelve.goodsSpritesList.Count; i++) {
							if (parentShelve.goodsSpritesList [i].name == nameObj) {
								spriteRenderer.sprite = parentShelve.goodsSpritesList [i];
								break; 
							}
						}
					}
				}
				break;
			}
		}
	}

    public void freeze()
    {
        // Pauses every tween targeting this transform; defrost resumes them and killTweens removes
        // them.
        transform.DOPause();
    }

    public void defrost()
    {
        transform.DOPlay();
    }

    public void killTweens()
    {
        transform.DOKill();
    }

	/// <summary>
	/// Уничтожение
	/// </summary>
	public void desrtoy()
	{
		Destroy (gameObject);
	}

	/// <summary>
	/// Подгонка размера коллайдера по размеру спрайта
	/// </summary>
	public void adjustColliderSize()
	{
		// The sprite's bounds size is in local units, so the box matches the sprite at any scale;
		// the offset is reset to zero.
		Vector2 colliderSize = spriteRenderer.sprite.bounds.size;
		boxCollder2d.size = colliderSize;
		boxCollder2d.offset = Vector2.zero;
	}

	/// <summary>
	/// Кидает обратно на полку из корзины
	/// </summary>
	/// <param name="obj">Object.</param>
	public void moveBackOnShelve(GoodController obj)
	{
		// Кинуть обратно на полку
		if (obj!=null)
		{
			// Reparenting comes first, so the local-space tweens below head for the original place
			// holder's origin.
			obj.transform.parent = obj.originPlaceHolder.transform;
			try{
			obj.transform.DORotate(new Vector3(0f,0f,0f),0.5f);
			} catch { print ("DoTween error!!!!");}
			// Если был хип то скрыть его полностью
			if (obj.tag=="heap")
			{
				//anim
				obj.transform.DOLocalMoveY(obj.transform.localPosition.y + 3.0f, 0.5f).OnComplete(()=>{
					obj.spriteRenderer.sortingOrder = 0;
					obj.transform.DOLocalMove(new Vector3 (0, 0, 0), 0.5f).OnComplete(()=>{
						if(SceneLoader.Instance.GetTargetScene() == Scenes.MainDepartmentScene)
						{
							for (int i = 0; i < PlaygroundController.Instance.animatedObjects.Count; i++)
							{	
								if(PlaygroundController.Instance.animatedObjects[i].Equals(obj))
								{
									PlaygroundController.Instance.animatedObjects.RemoveAt(i);
									break;
								}
							}
						}
						Destroy (obj.gameObject);
					});
				});
			}
			else
			{
				// A whole good slides home, leaves animatedObjects, then gets sortingOrder 2 and
				// its collider back so it can be touched again. It rejoins allGoodsList at once,
				// before the tween ends.
				obj.transform.DOLocalMove(new Vector3 (0, 0, 0), 0.5f).OnComplete(()=>{
					for (int i = 0; i < PlaygroundController.Instance.animatedObjects.Count; i++)
					{	
						if(PlaygroundController.Instance.animatedObjects[i].Equals(obj))
						{
							PlaygroundController.Instance.animatedObjects.RemoveAt(i);
							break;
						}
					}
					obj.spriteRenderer.sortingOrder = 2;
					obj.boxCollder2d.enabled = true;
				});
				PlaygroundController.Instance.allGoodsList.Add(obj);
			}
		}
	}

	/// <summary>
	/// Кидает на полку из корзины либо в корзину с полки
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="owner">Owner.</param>
	public void moveToFreePlacHolder(GoodController obj, string owner)
	{
		// Если выбросить выбранную покупку то появиться совершенно такой же объект на том же месте с которого он был взят
		obj.boxCollder2d.enabled = false;
		// The trolley chooses the place holder. Every good is added to animatedObjects, but a
		// place holder named "EXTRA" keeps the good out of the trolley's records, and the good is
		// sent back to the shelf after landing.
		Transform place = PlaygroundController.Instance.Trolley.getFreePlaceHolder(obj).transform;
		obj.transform.parent = place.transform;

		if(place.name != "EXTRA")
		{
			// Добавить объект в корзину со всеми данными для отслеживания выбранных предметов и опознавания принадлежности.
			PlaygroundController.Instance.Trolley.addToTrolley(obj, owner);
		}
		
		// было костылем добавленно дл оптимизации. Исключаем остальные объекты из расчета отбрасывания.
		PlaygroundController.Instance.animatedObjects.Add(obj);

		// Вращаем обьект
		obj.transform.DORotate(new Vector3(0f,0f,Random.Range(-180,180)),1f);
		// придается скорость
		obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, place.transform.position.z);
		// X moves over 1 s while Y rises to 1 unit above this good in 0.5 s and then falls 0.5 s
		// with InBack, giving an arc. Z was snapped to the place holder's depth first.
		obj.transform.DOMoveX(place.transform.position.x, 1f);
		obj.transform.DOMoveY(this.transform.position.y + 1f, 0.5f).OnComplete(()=>{
			// Попадает на заранее подготовленый плейсхолдер в корзине
			obj.transform.DOMoveY(place.transform.position.y, 0.5f).SetEase(Ease.InBack).OnComplete(()=>{
				// Корзина опускается и поднимается, имитируя удар
				PlaygroundController.Instance.Trolley.transform.DOLocalMoveY(-0.1f, 0.04f).OnComplete(()=>{
					// The trolley dips 0.1 units for 0.04 s and rises back for 0.04 s, with the
					// hit sound in between, to mimic an impact.
					AudioController.PlaySound("GoodHitsTheTrolley");
					PlaygroundController.Instance.Trolley.transform.DOLocalMoveY(0f, 0.04f).OnComplete(()=>{
						
						// The parent name is checked only after landing, so an "EXTRA" good
						// visibly lands before being returned.
						if (obj.transform.parent.gameObject.name=="EXTRA")
						{
							moveBackOnShelve(obj);
						}
						
					});
					
				});
			});
		});
		// Set at once, so the flying good draws above the orders 0 and 2 this class uses on the
		// shelf.
		obj.GetComponent<SpriteRenderer>().sortingOrder = 14;
	}
	
	/// <summary>
	/// Клик
	/// </summary>
	/// <param name="owner">Возвращает "размещаетля" "покупатель" или "извне"</param>
	public void touchAction(string owner)
	{
		// With the trolley full and its UI closed, fullGui pops to 1.5 scale and shrinks to 0
		// after a 0.3 s delay; execution then continues.
		if(!PlaygroundController.Instance.Trolley.isHasRoom() && !PlaygroundController.Instance.Trolley.isUiOpened)
		{
			// Проиграть анимацию того что данного продукта нет
			PlaygroundController.Instance.fullGui.SetActive(true);
			PlaygroundController.Instance.fullGui.transform.DOScale(new Vector3(1.5f,1.5f,1.0f), 0.2f).SetEase(Ease.OutBack).OnComplete(()=>{
				PlaygroundController.Instance.fullGui.transform.DOScale(new Vector3(0f,0f,1f), 0.2f).SetDelay(0.3f);
			});
		}

		
		// While the trolley UI is open, a touch frees this good's trolley place holder instead of
		// throwing anything.
		if( PlaygroundController.Instance.Trolley.isUiOpened)
		{

			// закрыть открытый UI
			PlaygroundController.Instance.Trolley.freePlaceHolder(this);
			AudioController.PlaySound("Throw_1");
		}
		else
		{
			
			// When the trolley is empty, its collider is enabled 0.4 s later.
			if(PlaygroundController.Instance.Trolley.goodsInTrolley.Count == 0)
			{
				DOVirtual.DelayedCall(0.4f, ()=>{
					PlaygroundController.Instance.Trolley.GetComponent<Collider2D>().enabled = true;
				});
			}
			// A heap piece stays on the shelf; a whole good is spawned as its child and thrown
			// instead. Its sprite is the goodsSpritesList entry that shares the heap sprite's
			// name; if no entry matches, nothing is thrown.
			if(isHeap)
			{
				//Создать объект и назначенить нужный сприт для целого продукта
				var good_go = (GameObject) Instantiate(PlaygroundController.Instance.goodPrefab , transform.position, transform.rotation);
				var good = good_go.GetComponent<GoodController>();
				// child object
				good_go.transform.parent = gameObject.transform;
				good.Init(string.Empty);
				foreach(Sprite s in parentShelve.GetComponent<ShelveController>().goodsSpritesList)
				{
					if(spriteRenderer.sprite.name == s.name)
					{
						good.spriteRenderer.sprite = s;
						good.adjustColliderSize();
						good_go.name = good.spriteRenderer.sprite.name;
						good_go.tag = "heap";

						// If the name is a task good, that task's dash scales up. When the trolley
						// has room and holds no good of that name, TaskGoodsInTrolleyCount rises
						// once per matching task entry. For example, a task list holding "Milk"
						// twice adds 2, with CheckIfTaskComplete called after each.
						for (int i = 0; i < PlaygroundController.Instance.TaskGoodsList.Count; i++)
						{
							if (good_go.name==PlaygroundController.Instance.TaskGoodsList[i])
							{
								if(PlaygroundController.Instance.Trolley.isHasRoom())
								{
									bool alreadyIn = false;
									PlaygroundController.Instance.taskDashesList[i].transform.DOScale(Vector3.one,0.4f).SetEase(Ease.OutBack);
									foreach(GoodController gc in PlaygroundController.Instance.Trolley.goodsInTrolley)
									{
										if(gc!= null && good_go.name==gc.name)	alreadyIn = true;
									}

									if(!alreadyIn)
									{
										DOVirtual.DelayedCall(1, ()=>{
										});
										// пометить задачу выполненной
										foreach (string check in PlaygroundController.Instance.TaskGoodsList)
										{
											if(check!=null)
											{
												if (check==(string)good_go.name)
												{
													PlaygroundController.Instance.TaskGoodsInTrolleyCount+=1;
													PlaygroundController.Instance.CheckIfTaskComplete();
												}
											}
											
										}
										
									}
								}
								break;
							}
						}
						
						
						// Закинуть в корзину или на полку
						moveToFreePlacHolder (good, owner);
						return;
					}
				}
				
			}
			else
			{
				// A whole good follows the same task check by its own object name, then leaves
				// allGoodsList and is thrown itself.
				for (int i = 0; i < PlaygroundController.Instance.TaskGoodsList.Count; i++)
				{
					if (gameObject.name==PlaygroundController.Instance.TaskGoodsList[i])
					{
						if(PlaygroundController.Instance.Trolley.isHasRoom())
						{
							bool alreadyIn = false;
							PlaygroundController.Instance.taskDashesList[i].transform.DOScale(Vector3.one,0.4f).SetEase(Ease.OutBack);
							foreach(GoodController gc in PlaygroundController.Instance.Trolley.goodsInTrolley)
							{
								if(gc!= null && gameObject.name==gc.name)	
								{
									alreadyIn = true;
									break;
								}
							}
							
							if(!alreadyIn)
							{
								DOVirtual.DelayedCall(1, ()=>{
								});
								// пометить задачу выполненной
								foreach (string check in PlaygroundController.Instance.TaskGoodsList)
								{
									if (check==name)
									{
										PlaygroundController.Instance.TaskGoodsInTrolleyCount+=1;
										PlaygroundController.Instance.CheckIfTaskComplete();
									}
								}
								
							}
						}
						break;
					}
				}
				
				// Убрать его с полки
				PlaygroundController.Instance.RemoveObjectFromList(this, PlaygroundController.Instance.allGoodsList);
				// Закинуть в корзину или на полку
				moveToFreePlacHolder(this, owner);
			}
		}
	}
	
	/// <summary>
	/// Обрабатывает клик на объекте 
	/// </summary>
	/// <param name="point">Point.</param>
    public override bool OnTouchDown(Vector2 point)
    {

		if(SceneLoader.Instance.GetTargetScene() == Scenes.MainDepartmentScene) {
			bool inBagNow= false;
			// Membership is tested with Equals against the trolley's contents, not by name.
			foreach(GoodController obj in PlaygroundController.Instance.Trolley.goodsInTrolley)
			{
				if(this.Equals(obj))
				{
					inBagNow = true;
					break;	
				}
			}
			if(!inBagNow && PlaygroundController.Instance.gameState == PlaygroundController.GameStates.Playing)
			{
				ClickGood();
			}
			// A good off the trolley is thrown only while the UI is closed, and a good in the
			// trolley is handled only while the UI is open. Both need touch enabled and a Playing
			// or PlayingOpenUi state.
			if (PlaygroundController.Instance.gameState == PlaygroundController.GameStates.Playing || PlaygroundController.Instance.gameState == PlaygroundController.GameStates.PlayingOpenUi)
			{
				if(PlaygroundController.Instance.isTouchEnabled && !PlaygroundController.Instance.Trolley.isUiOpened && !inBagNow)
				{
					// Audio is released first, then the sound named after this object is played.
					AudioController.Release();
					AudioController.PlaySound(name);
					// Обработчик клика
					touchAction ("player");
				}
				
				if(PlaygroundController.Instance.isTouchEnabled && PlaygroundController.Instance.Trolley.isUiOpened && inBagNow)
				{
					touchAction ("player");
				}	
			}
			// Returns true for either handled scene and false for any other scene.
			return true;
		} else if(SceneLoader.Instance.GetTargetScene() == Scenes.VegetablesAndFruitsScene) {
			TouchToVegetablesOrFruitsProduct();
			return true;
		}
		return false;
    }
	
    private void TouchToVegetablesOrFruitsProduct()
	{
		// Works only during GameProcess. Unlike touchAction, there is no return after a sprite
		// match, so the last matching entry wins, and the copy goes to the libra even when no
		// sprite matched.
		if (VegetablesAndFruitsSceneController.Instance.GameState == VegetablesAndFruitsSceneController.GameStates.GameProcess) {
			GameObject good_go = (GameObject) Instantiate(VegetablesAndFruitsSceneController.Instance.goodPrefab , transform.position, transform.rotation);
			var good = good_go.GetComponent<GoodController>();
			// child object
			good_go.transform.parent = gameObject.transform;
			good.Init(string.Empty);
			if (parentShelve != null) {
				foreach(Sprite s in parentShelve.GetComponent<ShelveController>().goodsSpritesList)
				{
					if(spriteRenderer.sprite.name == s.name)
					{
						good.spriteRenderer.sprite = s;
						good.adjustColliderSize();
						good_go.name = good.spriteRenderer.sprite.name;
						good_go.tag = "heap";
					}
				}
			}
			GoToActiveLibra(good);
		}
	}
	
	/// <summary>
	/// Go to active libra
	/// </summary>
	/// <param name="good">Good.</param>
	private void GoToActiveLibra (GoodController good) {
		// The good flies to a point 1 unit left and 3 up from the libra's place in 0.3 s, then
		// takes sortingOrder 6, drops to libra.GetPointOfPlace(0.3f) in 0.2 s and is handed to the
		// libra.
		var libra = VegetablesAndFruitsSceneController.Instance.GetActiveLibra;
		var place = libra.place.position + new Vector3(-1f, 3f, 0f);
		AudioController.PlaySound("Throw");
		good.transform.DOMove(place, 0.3f).OnComplete(() => {
			good.spriteRenderer.sortingOrder = 6;
			good.transform.DOMove(libra.GetPointOfPlace(0.3f), 0.2f).OnComplete(()=>{
				AudioController.PlaySound("put");
				libra.AddfruitOrVegetables(good);
			});
		});
	}
}
