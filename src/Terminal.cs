/*
 * A fuel-terminal keypad. TurnOn arms it with the required amount. Button appends up to four
 * digits, and when the typed number equals the amount the start button turns green and pulses.
 * StartButton then either finishes, raising InputEnd and resetting after the "csh-5" clip's
 * returned duration, or shows ERROR in red. AutoFill writes the amount directly, after which digit
 * and clear presses are ignored. Reset restores the red button, the green display and an empty
 * input.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FenveFen;

public class Terminal : MonoBehaviour {
	[SerializeField] private Text DisplayTask;
	[SerializeField] private Text DisplayMashine;
	[SerializeField] private Image DisplayImage;

	[SerializeField] private RectTransform startButton;
	[SerializeField] private Image startButtonImage;
	[SerializeField] private Sprite greenStartButton;
	[SerializeField] private Sprite redStartButton;

	private string quantityFuels;
	private int countButtonClick;
	private bool start;
	private int quantityFuel;

	private Animator startButtonAnimator;

	public Action InputEnd;

	public bool autoFilled;
	

	private void PlaySound (string soundName) 
    {
      AudioController.Release(true);
      AudioController.PlaySound(soundName);
    }

	public void AutoFill ()
	{
		autoFilled = true;
    	PlaySound("csh-3"); 
    	if (startButtonAnimator == null)
    		startButtonAnimator = startButton.gameObject.GetComponent<Animator>();

    	quantityFuels = quantityFuel.ToString();
		DisplayMashine.text = quantityFuels;

		// The animator is switched off here and switched back on in Reset.
		startButtonAnimator.enabled = false;
    	startButtonImage.sprite = greenStartButton;
    	startButton.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(2f);
	}

	public void Button(int q)
	{
		if (!autoFilled)
		{
			if (!start)
				return;

			AudioController.PlaySound("btn_lib");
			// After an ERROR, the next digit press clears the input first, so that digit becomes
			// the first one.
			if(DisplayMashine.text.Equals("ERROR"))
    		{
    			Reset();
    		}
    		// Rejects a leading zero and any fifth digit.
    		if((countButtonClick == 0 && q == 0) || countButtonClick == 4)
    		{
    			return;
    		}
			quantityFuels += q.ToString();
			DisplayMashine.text = quantityFuels;
    		countButtonClick++;
    
    		// The check runs after every digit. For an amount of 25, "2" does not match but "25"
    		// does.
    		int a = Utils.ParseString(quantityFuels);
    
    		if(a == quantityFuel)
    		{
    			PlaySound("csh-3");
    			if (startButtonAnimator == null)
    				startButtonAnimator = startButton.gameObject.GetComponent<Animator>();

    			startButtonAnimator.enabled = false;
    			startButtonImage.sprite = greenStartButton;
    			startButton.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(2f);
    		}
		}	
	}

	public void StartButton()
	{
		if (!start)
				return;

		AudioController.PlaySound("btn_lib");
		// Stops the pulse before the result is checked.
		int x = startButton.transform.DOKill();
		int z = Utils.ParseString(quantityFuels);

		if(z == quantityFuel)
		{
			if(startButton.localScale != Vector3.one)
				startButton.DOScale(Vector3.one, 0.3f);

		// Blocks all further presses until TurnOn arms the terminal again.
		start = false;
      	AudioController.Release(true);
      	AudioController.PlaySound("StarsSound");

			// PlaySound's return value is used as the delay before the filling ends.
			DOVirtual.DelayedCall(AudioController.PlaySound("csh-5"),()=>{
	      		FillingEnd();
	      	}, true);
		}
		else
		{
			PlaySound("csh-4");//сообщение ERROR на дисплее извещений
			DisplayImage.color = Color.red;//цвет дисплея
			DisplayMashine.text = "ERROR";//появление текста
			AudioController.PlaySound("error");
			AudioController.PlaySound("wrong_2");
		}

	}
	
	public void ClearButton()
	{
		if (!autoFilled)
		{
			if (!start)
				return;

			AudioController.PlaySound("ButtonPress");
			Reset();
		}
	}

	public void Reset()
	{
		if (startButtonAnimator != null)
			startButtonAnimator.enabled = true;

    	DisplayImage.color = Color.green;
    	int x = startButton.transform.DOKill();
    	startButton.DOScale(Vector3.one, 0.3f);
    	startButtonImage.sprite = redStartButton;
        DisplayMashine.text = "0";
        quantityFuels = string.Empty;
        countButtonClick = 0;
	}

	private void FillingEnd()
	{
		// The listener runs before Reset clears the display.
		InputEnd();
		Reset();
	}

	public void TurnOn(int count)
	{
		// The required amount is stored before Reset, which clears only the typed input.
		start = true;
		DisplayImage.color = Color.green;
		quantityFuel = count;

		Reset();
	}
}
