/*
 * Runs the character choice screen. Init hides the buy and back buttons and plays intro clips; if
 * nothing is chosen within 15 seconds, it chooses automatically. Switch hides every other button,
 * remembers the picked one and its position and slides it to x=0. A bad-George pick plays its
 * click animation at once, as does any pick when no purchase is offered. Back, hooked to
 * ConfirmButtons.Back and to a completed purchase, slides the pick home and shows the rest.
 */
using UnityEngine;
using DG.Tweening;

public class SwitchPersonge : MonoBehaviour {
	private string ppKey = "firstAction";

	public GeorgeButton[] personageButtons;

	GeorgeButton selectB;
	GeorgeButton selectButton;

	private Vector2 oldPosition;

	public GameObject blocker;

	public AudioSource speach;

	Tween autoPlay;

	public GameObject buyBtn;
	public GameObject backBtn;

	/// <summary>
	/// True only when ads are enabled and the key written by OnFirsGameComplete exists.
	/// </summary>
	bool ShowPurchase() {
		if(ManagerGoogle.Instance.IsAdmobEnabled()) {
			return PlayerPrefs.HasKey(ppKey);
		} else 
			return false;
	}

	public void Init() {
		buyBtn.SetActive(false);
		backBtn.SetActive(false);

		AudioController.Release(true);

		string [] clips = {"mp_add_1", "mp_add_2"};
		AudioController.PlaySound(clips, 0f);

		// The true argument ignores Time.timeScale; nothing happens if the game is already
		// Playing.
		autoPlay = DOVirtual.DelayedCall(15f, ()=> { //Автовыбор персонажа
			if(PlaygroundController.Instance.GetGameState != PlaygroundController.GameStates.Playing) {
				PlaygroundController.Instance.SwitchGoerge(true);
				ChoiceIsMade();
			}
		}, true);
	}

	public void Switch(GeorgeButton selectBtn) {
		// Init must run before Switch so autoPlay is set.
		autoPlay.Kill();
		
		selectButton = selectBtn;

		blocker.SetActive(true);
		for(int i = 0; i < personageButtons.Length; i++) {
			if(personageButtons[i] != selectBtn) {
				personageButtons[i].gameObject.SetActive(false);
			} else {
				selectB = personageButtons[i];
				oldPosition = personageButtons[i].transform.position;
			}
		}


		if(selectBtn.badGeorge) {
			selectBtn.ClickAnimation(this);
		} else { 
			if(ShowPurchase()) {
				AudioController.Release(true);
				AudioController.PlaySound("buy_full_male");

				buyBtn.SetActive(true);
				backBtn.SetActive(true);
			} else {
				selectBtn.ClickAnimation(this);
			}
		}


		selectBtn.transform.DOMoveX(0, 0.5f).OnComplete(()=> {
		});
	}

	/// <summary>
	/// Returns the chosen character to its old place and shows the rest again, unblocked, once the
	/// move ends.
	/// </summary>
	public void Back() {
		buyBtn.SetActive(false);
		backBtn.SetActive(false);

		if(selectB != null) {
			AudioController.Release(true);

			AudioController.StopStream(speach);

			selectB.transform.DOMove(oldPosition, 0.5f).OnComplete(()=> {
				
				selectB.isEnable = true;
				
				for(int i = 0; i < personageButtons.Length; i++) {
					if(personageButtons[i] != selectB) {
						personageButtons[i].gameObject.SetActive(true);
					}
				}
				blocker.SetActive(false);
			});
		}
	}

	public void ChoiceIsMade() {
		// The screen shrinks after a 1 second delay; the blocker is cleared at once, before the
		// shrink starts.
		transform.DOScale((Vector2) Vector2.zero, 0.2f).SetDelay(1f).OnComplete(()=> {
			PlaygroundController.Instance.ShowTaskState();

			AudioController.Release(true);
		});

		blocker.SetActive(false);
	}

	public void Buy() {
		BillingManager.Instance.Purchase(BillingManager.Products.SKU_ADMOB);
	}

	private void OnFirsGameComplete() {
		PlayerPrefs.SetInt(ppKey, 1);
	}

	public void OnEnable() {
		ConfirmButtons.Back += Back;
		PlaygroundController.OnFirsGameComplete += OnFirsGameComplete;
		ManagerGoogle.OnAdsEnabled += OnAdsEnabledAction;
	}

	void OnAdsEnabledAction(bool value) {
		if(value) {
			// покупка совершена
			Back();
		} else {
			// покупка НЕ совершена
			if(selectButton != null) {
				// Without a purchase the chosen character still plays its click animation, so the
				// choice goes ahead.
				selectButton.ClickAnimation(this);
			}
		}
	}


	public void OnDisable() {
		ConfirmButtons.Back -= Back;
		PlaygroundController.OnFirsGameComplete -= OnFirsGameComplete;
		ManagerGoogle.OnAdsEnabled -= OnAdsEnabledAction;
	}

	private void Start() {
		for(int i = 0; i < personageButtons.Length; i++) {
			// Start re-shows every button, undoing any hidden by an earlier Switch.
			personageButtons[i].gameObject.SetActive(true);
		}
	}

	private void Update() {

	}
}
