/*
 * Drives one character's Spine skeleton animations, Animator bools and voice clips played through
 * AudioController. Speech goes through Say, which loops "SayCycle" on the mouth skeleton when one
 * is set (otherwise on the body skeleton) and switches it to a one-shot "Say" once the clip's
 * returned length has elapsed. Idle chatter runs as a self-rescheduling DOTween delayed call,
 * started by Init or StartRandomAction and stopped by StopRandomAction or stand. Each firing
 * resets Animator bools through backToIdle and then plays laughter.
 */
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Policy;

public class CharactersAnimatorController : MonoBehaviour {
	public enum Character {
		Peppa,
		Dad,
		George,
		Mom,
		Cashier,
		CgeckOut,
		PayedGUI
	}

	public Character characterType;
	public AudioClip CheckOutAudioclip;
	public AudioClip laughterAudioclip;
	public AudioClip gruntingAudioclip;
	public AudioClip thisWayAudioclip;
	public SkeletonAnimation spineSkeleton, mouth;
	/// <summary>
	/// Holds only the latest delayed call; each firing replaces it with the next, so killing this
	/// one ends the chain.
	/// </summary>
	Tween randomActionTween;
	public bool isActivePersonage;

	public bool SetActive {
		set {
			isActivePersonage = value;
		}
	}

	public Animator animator { get; set; }

	/// <summary>
	/// animator stays null without an Animator component, so backToIdle, plateOut and stand need
	/// that component.
	/// </summary>
	void Awake () {
		if (GetComponent<Animator> () != null)
		{	
			animator = GetComponent<Animator>();
		}
	}

  public void beep () {
    AudioController.PlaySound ("CheckoutBeep");
		// The integer Range excludes its upper bound, so each beep adds 3 to 9 to the shared
		// price.
		PlaygroundController.Instance.price += Random.Range (3, 10);
	}

  public void peppaThisWay () {
    AudioController.PlaySound ("PeppaThisWay");
  }

  public void Move () {
		if (spineSkeleton != null) {
			spineSkeleton.state.SetAnimation (0, "WalkIndepartment", true);
		}
	}

	public void SlowMove () {
		if (spineSkeleton != null) {
			spineSkeleton.state.SetAnimation (0, "Walk", true);
		}
	}

	public void randomAction () {
		backToIdle ();
		int r = UnityEngine.Random.Range (0, 2); //0,1

		laughter ();
	}

  void Start () {}

  public void Init (bool randomAction) {
    if (randomAction) {
      // The first action comes after 10 to 15 seconds, and later ones come every 8 to 15 seconds.
      StartRandomAction (UnityEngine.Random.Range(10f, 15f));
    }
  }

  public void StartRandomAction (float delay) {
		// The trailing true makes the delay ignore Time.timeScale, so a paused game still counts
		// it down.
		randomActionTween = DOVirtual.DelayedCall (delay, () => {
			randomAction ();
			float r = UnityEngine.Random.Range (8f, 15f);
			StartRandomAction (r);
		}, true);
	}

	public void StopRandomAction () {
		// Kill(false) cancels without running the callback.
		randomActionTween.Kill (false);
	}

  public void grunt () {
    // Other character types play no grunt.
    switch (characterType) {
        case Character.Dad:
        AudioController.PlaySound("DadGruning");
        break;

        case Character.Peppa:
        AudioController.PlaySound ("PeppaGrunting");
        break;

        case Character.George:
        AudioController.PlaySound ("GeorgeGrunting");
        break;
    }
  }

	public void backToIdle () {
		// Only these types have bools reset; the others leave the Animator untouched.
		switch (characterType) {
		case Character.Peppa:
			animator.SetBool ("isGrunting", false);
			animator.SetBool ("isLaughing", false);
			break;
		case Character.Dad:
			animator.SetBool ("isLaughing", false);
			animator.SetBool ("isGrunting", false);
			animator.SetBool ("isJumping", false);
			break;
		case Character.George:
			animator.SetBool ("isGrunting", false);
			animator.SetBool ("isLaughing", false);
			animator.SetBool ("isJumping", false);
			break;
		case Character.Cashier:
			animator.SetBool ("ButtonPress", false);
			animator.SetBool ("PlateOut", false);
			break;
		case Character.PayedGUI:
			animator.SetBool ("TooMuch", false);
			break;
		}
	}

	public void plateOut () {
		animator.SetBool ("PlateOut", true);
		animator.SetBool ("GetReady", false);
	}

	public void stand () {
		// Ending the chain here keeps a later random laughter from interrupting the standing pose.
		if (randomActionTween != null)
			randomActionTween.Kill (false);
		animator.SetBool ("isStand", true);
		animator.SetBool ("isGrunting", false);
		animator.SetBool ("isLaughing", false);
		animator.SetBool ("isJumping", false);
		if (spineSkeleton != null) {
			spineSkeleton.state.SetAnimation (0, "Idle1", true);
		}
	}

	public void laughter () {
		switch (characterType) {
		case Character.Dad:
			Say ("Leo smex", true);
			break;
		case Character.Peppa:
			Say ("Pepi 6", true);
			break;
		case Character.George:
			Say ("Dzi smex 1", true);
			break;
		}
	}

	public void Jump () {
		spineSkeleton.state.SetAnimation (0, "Jump", false);
		// JumpEnd is queued on track 0 after Jump, then Idle2 loops, so the jump settles back to
		// idle without another call.
		spineSkeleton.state.AddAnimation (0, "JumpEnd", false, 0.2f);
		spineSkeleton.state.AddAnimation (0, "Idle2", true, 0);
	}

	public void JumpToTheGivenHeight (float y) {
	}

	//Animation
	public void Say () {
		if (spineSkeleton != null) {
			(mouth != null ? mouth : spineSkeleton).state.SetAnimation (0, "SayCycle", true);
		}
	}

	/// <summary>
	/// Returns the clip length reported by PlaySound; with a 2.5 second clip, "Say" replaces
	/// "SayCycle" 2.5 seconds later. loop affects only "SayCycle".
	/// </summary>
	public float Say (string text, bool loop = true) {
    if (mouth != null) {
			mouth.state.SetAnimation (0, "SayCycle", loop);
		} else {
			spineSkeleton.state.SetAnimation (0, "SayCycle", loop);
		}
		float time = AudioController.PlaySound (text);
		DOVirtual.DelayedCall (time, () => {
			if (mouth != null) {
				mouth.state.SetAnimation (0, "Say", false);
			} else {
				spineSkeleton.state.SetAnimation (0, "Say", false);
			}
		}, true);
		return time;
	}

	public void Say (string[] text) {
		if (spineSkeleton != null) {
			(mouth != null ? mouth : spineSkeleton).state.SetAnimation (0, "SayCycle", true);
		}
		// The switch to "Say" waits for whatever duration PlaySound returns for the whole array.
		DOVirtual.DelayedCall (AudioController.PlaySound (text), () => {
			(mouth != null ? mouth : spineSkeleton).state.SetAnimation (0, "Say", false);
		}, true);
	}

	/// <summary>
	/// Stops the speech mouth, returns the body to looping Idle2, then has AudioController release
	/// its playback.
	/// </summary>
	public void Release () {
		if (mouth != null)
			mouth.state.SetAnimation (0, "Say", false);
		spineSkeleton.state.SetAnimation (0, "Idle2", true);
		AudioController.Release ();
	}
}
