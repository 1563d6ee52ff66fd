/*
 * A banknote sprite, set up through Init with a sprite, a value and a PaymentController, that
 * accepts one tap: it plays a sound, becomes inactive, hands itself to the payment controller's
 * wallet and ends the tutorial's second step.
 */
using UnityEngine;

public class ChangeBanknote : MonoBehaviour 
{
	private SpriteRenderer _spriteRenderer;

    private bool isActive;

	private int _value;

	private PaymentController _controller;

    public int GetValue{
		get{
			return _value;
		}
	}

	public void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();

	}

	public void Init(Sprite sprite, int value, PaymentController controller)
	{
	    // isActive lets the note answer only the first tap after each Init call.
	    isActive = true;
		_spriteRenderer.sprite = sprite;
		_value = value;
		_controller = controller;
	}

	public void OnEnable()
    {
		// The touch handler is attached only while the object is enabled, and OnDisable detaches
		// it.
		EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
	}

	private void EasyTouch_On_TouchDown(Gesture gesture)
	{
		if (gesture.pickedObject != null && gesture.pickedObject == this.gameObject && isActive)
		{
			AudioController.PlaySound("BillCount_2", false);
			isActive = false;
			PaymentController.Instance.GoToWallet(this);
			_controller.Tutorial.StopSecondStep ();
		}
	}

	public void OnDisable()
	{
		EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
	}
}
