/*
 * Makes a sprite with a 2D box collider answer EasyTouch touches, subscribing in OnEnable and
 * unsubscribing in OnDisable. In Easy mode a touch raises ObjTouchStart and, with dragOnTouch,
 * makes Update pin the sprite to the pointer at depth positionZ. Releasing raises ObjTouchUp and,
 * with turnBack, tweens the sprite back. In other modes a touch tweens it to the point given to
 * Init and raises ObjTouchUp 0.2 seconds after arriving. The mode is read from BufferManager in
 * Start and defaults to Easy.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

[RequireComponent (typeof (BoxCollider2D))]
public class SpriteTouchHandler : MonoBehaviour
{
	EnumsOfGame.GameMode gameMode;
	#region Editor

	[SerializeField]protected Camera cameraMain;
	[SerializeField]protected Transform ReturnPosition;
	[SerializeField]protected bool dragOnTouch;
	[SerializeField]protected bool turnBack;
	[SerializeField]protected bool turn_off;
	[SerializeField][Range(0, 20)]protected float speed;

	#endregion

	protected IEnumerator TransformPosition;
	protected Vector3 startPosition;

	private Tween tween;

	private bool follow;
	private bool autoMove;

	SpriteRenderer _renderer;
	Transform _cardPoint;

	public float positionZ;

	public void Init(Transform cardPoint) {

		_cardPoint = cardPoint;
	}


	private void Start ()
	{
		_renderer = GetComponent<SpriteRenderer>();
		startPosition = transform.position;

		if(BufferManager.GetVar(BufferManager.Vars.GameMode) !=  null) {
			// The stored value is unboxed as int, then cast to the enum.
			gameMode = (EnumsOfGame.GameMode)((int) BufferManager.GetVar(BufferManager.Vars.GameMode));
		}
		else
			gameMode = EnumsOfGame.GameMode.Easy;

		if (cameraMain == null)
			cameraMain = Camera.main; 
	}

	private void Update ()
	{
		if(follow) {
			Vector3 temp = cameraMain.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(temp.x, temp.y, positionZ);
		}
	}

	protected virtual void OnEnable ()
	{
		EasyTouch.On_TouchStart += TouchStart;
		EasyTouch.On_TouchUp += TouchUp;

		if(dragOnTouch && TransformPosition == null) {
			TransformPosition = followFinger();
		}
	}

	protected virtual void OnDisable ()
	{
		EasyTouch.On_TouchStart -= TouchStart;
		EasyTouch.On_TouchUp -= TouchUp;
	}

	void AutoMove() {
		// autoMove is never reset, so AutoMove runs at most once, and TouchUp ignores this sprite
		// from then on.
		autoMove = true;
		// Init must have been called first, since the target is _cardPoint.
		transform.DOMove(_cardPoint.position, 0.3f).
				OnComplete(()=> { DOVirtual.DelayedCall(0.2f, ()=> {
					if(ObjTouchUp != null)
						ObjTouchUp(this, gameMode);
				});
		});
	}

	protected virtual void TouchStart (Gesture gesture) {
		if(turn_off) return;

		// A touch on this card starts the drag in Easy mode; in the other modes it starts AutoMove
		// once.
		if (gesture.pickedObject == gameObject && gameMode == EnumsOfGame.GameMode.Easy) {
			if(ObjTouchStart != null)
				ObjTouchStart(this);
			
			// Killing the return tween lets a new drag grab the sprite mid-return.
			if(turnBack && tween != null) {
				tween.Kill();
				tween = null;
			}

			if(dragOnTouch)
				follow = true;
		} else if (gesture.pickedObject == gameObject && !autoMove) {
			AutoMove();
		}


	}

	protected virtual void TouchUp (Gesture gesture) {
		if(turn_off) return;

		if(!autoMove && gesture.pickedObject == gameObject) {
			if(ObjTouchUp != null)
				ObjTouchUp(this, gameMode);

			if(dragOnTouch)
				follow = false;

			if(turnBack)
				TurnBack();
		}
	}

	public void TurnOff(bool state) {
		turn_off = state;
	}

	public void SwitchTurnBack(bool state) {
		turnBack = state;
	}

	public void SwitchDrag(bool state) {
		dragOnTouch = state;

		// Turning drag off also drops any drag in progress and disables the return.
		if(!state) {
			follow = false;
			turnBack = false;
		}
	}

	public System.Action<SpriteTouchHandler> ObjTouchStart;
	public System.Action<SpriteTouchHandler, EnumsOfGame.GameMode> ObjTouchUp;

	public System.Action<SpriteTouchHandler> Returned;
	public System.Action OnPosition;





	public virtual void TurnBack() {
		Vector3 pos = Vector3.zero;

		if(ReturnPosition != null) {
			// The return point's z is replaced by positionZ so the depth stays the same while
			// dragging and returning.
			pos = new Vector3(ReturnPosition.position.x, ReturnPosition.position.y, positionZ);
		} else { //Если ретёрн позиция не задана, то ототрётся и встанет на начальную
			pos = startPosition;
		}

		tween = null;
		// SetSpeedBased makes speed units per second, not a duration.
		tween = transform.DOMove(pos, speed).SetSpeedBased().OnComplete(()=> {
			if(Returned != null)
				Returned(this);
		});
	}

	protected IEnumerator followFinger() {
		Debug.Log(cameraMain);
		if(cameraMain == null)
			cameraMain = Camera.main;

		while (true) {
			Vector3 temp = cameraMain.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(temp.x, temp.y, positionZ);
			yield return null;
		}
	}

	public void MoveTo(Vector3 position) {
		follow = false;
		// Clearing both flags keeps a later touch-up from dragging or returning the sprite.
		turnBack = false;

		transform.DOMove(position, speed).SetSpeedBased().OnComplete(()=> {
			if(OnPosition != null)
				OnPosition();
		});
	}

	public void SetOrderInLayer(int order) {
		if(_renderer != null) {
			// Before Start has cached the renderer this does nothing.
			_renderer.sortingOrder = order;
		}
	}
}
