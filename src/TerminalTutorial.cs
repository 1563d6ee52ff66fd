/*
 * Builds a looping finger hint for a card: a drag from the card to an end point in Easy mode,
 * otherwise a tap on the card.
 */
using UnityEngine;

using OBTAVEL_Tutorials;
using DG.Tweening;

public class TerminalTutorial : MonoBehaviour {
	EnumsOfGame.GameMode gameMode;

	Transform _card;

	FingerTutorial cardBtn;

	void OnEnable() {
		if(BufferManager.GetVar(BufferManager.Vars.GameMode) !=  null) {
			gameMode = (EnumsOfGame.GameMode)((int) BufferManager.GetVar(BufferManager.Vars.GameMode));
		}
		else
			gameMode = EnumsOfGame.GameMode.Easy;
	}

	public void Init(Transform card, Transform pointEnd) {
		_card = card;

		if(gameMode == EnumsOfGame.GameMode.Easy) {
			cardBtn = new FingerTutorial(new DragNDrop(card.position, pointEnd.position, 0.3f).SetLoops(-1));
		} else {
			cardBtn = new FingerTutorial(new Tap(card.position).SetLoops(-1));
		}
	}



	/// <summary>
	/// Init must run first, since cardBtn is only set there.
	/// </summary>
	public void On() {
		cardBtn.Play();
	}
	
	public void Off() {
		cardBtn.Stop();
	}


}
