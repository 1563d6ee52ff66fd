/*
 * Runs the checkout counter. GoodGoToRegister carries one good at a time along trackPoints with
 * chained DOTween moves, adds a random price to a running total shown in two text fields, and
 * drops the good into a package. The _isReady flag gates intake: it is cleared when a good is
 * accepted and set again either when the good lands in a package that is not yet full, or when the
 * ShowPackage animation ends in GetPackage. Packages made here are counted in _countPackege, and
 * CheckEndPackage counts them down as each one is thrown to the trolley. When the printer raises
 * On_PrintCheck, the check is shown in the cashier's hand, flown away, and state becomes
 * GetPackes, which lets packages be tapped.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

/// <summary>
/// Управление кассой.	
/// </summary>
public class CashRegisterController : MonoBehaviour
{   
	/*
     * Состояния игрока у кассового аппарата
	 */
    public enum GameStates
    {
        Idle,
        GoodsGoToConveyor,
        Paying,
        GetCheck,
		GetPackes
    }

    /// <summary>
    /// Moves through GoodsGoToConveyor, Paying, GetCheck and GetPackes as the methods below run;
    /// package taps are accepted only in GetPackes.
    /// </summary>
    private GameStates state;
    public SkeletonAnimation skeleton;
    public Transform conveyor;
    public Transform packagePrefab;
    public SpriteRenderer packageSprites;
    public Transform insertPoint;
    /// <summary>
    /// Needs at least three points: index 0 is where a good enters, 1 is the scanning point along
    /// X, and 2 is above the package.
    /// </summary>
    public List<Transform> trackPoints;

    public Text textCost;
    public Text textCostAll;

    public PrinterCheck printer;

    public Transform weaponLFake;

	/// <summary>
	/// Only ever grows by one random price per good, so it holds the total for the whole session.
	/// </summary>
	private int _price;

	public GameStates GetState
	{
		get
		{
			return state;
		}
	}
	
	public SkeletonAnimation GetSkeleton
	{
		get
		{
			return skeleton;
		}
	}

	public Transform getPointPackages
	{
		get
		{
			return insertPoint;
		}
	}

	public int GetCostAll
	{
		get
		{
			return _price;
		}
	}

	// Звук игрока - пробивает чек, и выполняется анимация чека
	public void GetRecipt()
	{		
		printer.Print();
	}
	
	// Проверка, закончилась ли упаковка
	public bool CheckEndPackage()
    {
		// Decrements before testing, so each call uses up one package: with two packages made, the
		// first call returns false and the second returns true.
		_countPackege--;
		if (_countPackege <= 0)
		{
			return true;
		}
		return false;
    }

	/*
	 * Процесс упаковки товаров, при манипуляциях с товарами
	 */
	public bool GoodGoToRegister(GoodController good, int countInTrolley)
	{
		state = GameStates.GoodsGoToConveyor;
		float height = 0;
		// The package sprite's width is the largest width a good may have before it is shrunk to
		// fit.
		float dClientGoodsY = packageSprites.sprite.bounds.size.x;
		float angle = 0;
		float scale = 1;
		float scaleBefore = 1;

		// While a good is travelling, further calls return false, so the caller must offer the
		// good again later.
		if (_isReady)
		{
			_isReady = false;
			ConveyorMove();
			Vector2 sizeGood = good.spriteRenderer.sprite.bounds.size;
			
			height = sizeGood.y / 2;
			// Rounded mean of the sprite sides, counted toward the package capacity of 3; for
			// example, a 1.2 by 2.9 good gives 2.05, which rounds to 2.
			int sizeInGame = Mathf.RoundToInt((sizeGood.x + sizeGood.y)/2);
			float width = sizeGood.x;
			// The shorter side is taken as the width, and a good that is wider than tall is later
			// turned 90 degrees so that side faces the package opening.
			if (sizeGood.x > sizeGood.y)
			{
				width = sizeGood.y;
				angle = 90;
			}
			if (dClientGoodsY < width)
			{
				// Example: with a package width of 2, a good width of 2.5 and a local scale of 1,
				// the scale is 2*1/2.5 - 0.1 = 0.7.
				scale = dClientGoodsY * good.transform.localScale.x / width - 0.1f;
			}
			good.transform.DORotate(Vector3.zero, 0.5f);

			// The nested callbacks capture i and advance it, so successive stages target
			// trackPoints 0, 1 and then 2.
			int i = 0;
			good.transform.DOMove(trackPoints[i].position + Vector3.up * height, 0.5f).OnComplete(() => {
				i++;
				skeleton.state.SetAnimation(0, "PackagingGoods", false);
				AudioController.PlaySound("CheckoutBeep");
				skeleton.state.AddAnimation(0, "Idle1", true, 0);
				good.transform.DOMoveX(trackPoints[i].position.x, 0.6f).OnComplete(() => {
					i++;
					// Integer Random.Range excludes its upper bound, so each good costs 3 to 11.
					int price = Random.Range(3, 12);
					_price += price;
					PrintInf(price, _price);
					good.transform.DORotate(Vector3.forward * angle, 0.2f);
					good.transform.DOScale(Vector2.one * scale, 0.3f).OnComplete(() => { });
					// The good rises to 3 units above point 2, then drops to 2 below it and is
					// destroyed.
					good.transform.DOMove(trackPoints[i].position + Vector3.up * 3, 0.3f).OnComplete(() => {
						good.spriteRenderer.sortingOrder = 5;
						AudioController.PlaySound("Zvyk zaleta");
						good.transform.DOMoveY(trackPoints[i].position.y - 2, 0.3f).OnComplete(() => {
							Destroy(good.gameObject);
							skeleton.state.SetAnimation(0, "PutGoods", false);
							skeleton.state.AddAnimation(0, "Idle2", true, 0);
							_countGoodsInPackage+=sizeInGame;

							// countInTrolley 0 marks the last good, so the package is closed
							// early; otherwise the conveyor stops and _isReady admits the next
							// good.
							if (_countGoodsInPackage >= 3 || countInTrolley == 0)
							{
								_countGoodsInPackage = 0;
								GetPackage(countInTrolley);
							}
							else
							{
								_isReady = true;
								ConveyorPause();
							}
						});
					});
				});
			});
			return true;
		}
		return false;
	}

	/*
	 * Прощание игрока с клиентом
	 */
	public float Goodbye()
	{
		// Uses track 1 so this plays over track 0. The float from PlaySound is both the delay
		// before returning to Idle1 and the return value.
		skeleton.state.SetAnimation(1, "Goodbye", false);
		skeleton.state.AddAnimation(1, "SayCycle", true, 0);
		var time = AudioController.PlaySound("csh-18");
		DOVirtual.DelayedCall(time, () => {
			skeleton.state.SetAnimation(1, "Idle1", true);
		});
		return time;
	}

	/*
	 * Игрок просит клиента заплатить
	 */	
	public void PaymentMethod()
    {
		state = GameStates.Paying;
		skeleton.state.SetAnimation(0, "SayCycle", true);
		// The payment-method table appears only after the prompt sound's returned length has
		// elapsed.
		DOVirtual.DelayedCall(AudioController.PlaySound("csh-1"), () => {
			PlaygroundController.Instance.ShowTableSwitchPayMethod();
			skeleton.state.SetAnimation(0, "Idle1", true);
		});
		
    }

    private void PrintInf(int cost, int allCost)
    {
        textCost.text = cost.ToString();
        textCostAll.text = allCost.ToString();
    }

	/// <summary>
	/// Created in Start by CreateTweenConveyorMove; ConveyorMove and ConveyorPause need it to exist
	/// first.
	/// </summary>
	private Tween conveyorTween;

    public void ConveyorPause()
    {
		//пауза конвейера
        conveyorTween.Pause();
        AudioController.StopSound("Ekskalator");
		
    }

    public void ConveyorMove()
    {
        conveyorTween.Play();
        AudioController.PlaySound("Ekskalator", true);
    }

	private bool _isReady;

	/*
	 * Создание упаковки для использованных продуктов
	 */
    public void GetPackage(int countInTrolley)
    {
        skeleton.state.SetAnimation(0, "GetPackage", false);
		// At 0.5 s the package sprite's order goes to 9, then at 1.15 s back to 6 as the package
		// spawns under insertPoint, tilted -17.068 plus a value in [-20, -10), so about -37.07 to
		// -27.07 degrees.
		DOVirtual.DelayedCall(1.15f, () =>
		{
			float tmp = -17.068f;
			tmp += UnityEngine.Random.Range(-20f, -10f);
			packageSprites.sortingOrder = 6;
			// Holds only the newest package; each call overwrites it.
			this.tmp = Instantiate(packagePrefab, insertPoint.position, Quaternion.Euler(0, 0, tmp), insertPoint);
		});
		DOVirtual.DelayedCall(0.5f, () =>
		{
			packageSprites.sortingOrder = 9;
		});

		// Intake reopens only when ShowPackage ends; on the last good, the payment request
		// follows.
		skeleton.state.AddAnimation(0, "ShowPackage", false, 0).End += delegate
		{
			_isReady = true;
			ConveyorPause();
			if(countInTrolley == 0)
				PaymentMethod();
		};
		// Counted immediately, while the package instance appears 1.15 s later.
		_countPackege++;
		skeleton.state.AddAnimation(0, "Idle1", true, 0);
    }

    public void CreateTweenConveyorMove()
    {
        float cof = 3;
        // Loops forever at a constant speed, moving to local x -7 over 3 seconds, then restarting.
        conveyorTween = conveyor.DOLocalMoveX(-7, cof).SetLoops(-1).SetEase(Ease.Linear);
    }
		
	public void CashierActive()
	{
		skeleton.state.SetAnimation(0, "PackagingGoods", false).End += delegate
		{

		};
		skeleton.state.AddAnimation(0, "Idle1", true, 0);
	}

	/*
	 * Создание чека, выполнение всех преетворений
	 */	
	public Transform tmp;
    /// <summary>
    /// Handler for PrinterCheck.On_PrintCheck, subscribed in OnEnable.
    /// </summary>
    private void PrinterCheck_On_PrintCheck(Transform check)
    {
        state = GameStates.GetCheck;

        float anim = 0.7f;
		Transform tmpTr = null;
        // The original parent is saved because at 0.1 s the check is reparented to weaponLFake and
        // shrunk, and at 0.7 s it is returned before flying to the target.
        tmpTr = check.transform.parent;

        skeleton.state.SetAnimation(0, "GetReceipt", false);
        DOVirtual.DelayedCall(anim, () => {
            check.transform.parent = tmpTr;

			skeleton.state.SetAnimation(1, "Idle1", true);
			check.transform.DOMove(PlaygroundController.Instance.GetTrnasformDad.position, 0.3f).OnComplete(() => {
				check.gameObject.SetActive(false);
				PlaygroundController.Instance.Tutorial.GetTapPackage().Play();
				// Set only after the check has arrived and been hidden, so package taps wait for
				// the flight to finish.
				state = GameStates.GetPackes;
			});
		});

		DOVirtual.DelayedCall(0.1f, () => {
			check.transform.parent = weaponLFake;
			check.transform.localPosition = Vector3.zero;
			check.transform.DOScale(Vector2.one * 0.005f, 0.4f);
		});		
    }  
    // Start is called before the first frame update
    void Start()
    {
        // The tween must be created before ConveyorPause runs on it.
        state = GameStates.Idle;
		_countGoodsInPackage = 0;       
        CreateTweenConveyorMove();
        ConveyorPause();
        _isReady = true;
        textCost.text = "0";
        textCostAll.text = "0";
		_countPackege = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        // Static event, so OnDisable must remove the same handler to avoid calls on a disabled
        // controller.
        PrinterCheck.On_PrintCheck += PrinterCheck_On_PrintCheck;
    }
    private void OnDisable()
    {
        PrinterCheck.On_PrintCheck -= PrinterCheck_On_PrintCheck;
    }

	private int _countGoodsInPackage = 0;
	private float z;
	private int _countPackege;
}
