/*
 * Drives a Spine character that runs to a scale, unplugs its cable and lets a socket tap plug it
 * back in. Run only acts while _numCableDisabled is zero and sets it to 1, so a second run can't
 * start until TapToSocket or the NumCableDisabled setter puts it back to zero. The run tweens
 * george to the scale's x in 3 seconds and then jumps and plays a sound. It then queues CableOff
 * 0.2 seconds later, a delay that a socket tap can cancel.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class BadGeorgeInVegatablesDepartaments : MonoBehaviour
{
	public SkeletonAnimation george;
	public SkeletonAnimation[] sockets;

	LibraController _activeLibra;

	Tween _cableTween;

	int _numCableDisabled;
	public int NumCableDisabled {
		set {
			_numCableDisabled = value;
		}
	}

	void Start()
	{
		george.state.SetAnimation(0, "Jump", false);
		for(int i = 0; i < sockets.Length; i++) {
			sockets[i].state.SetAnimation(0, "Idle", true);
			// Alpha 0 hides both slots while the socket idles.
			sockets[i].skeleton.FindSlot("shnyr").SetColor(new Color32(255, 255, 255, 0));
			sockets[i].skeleton.FindSlot("vulka4").SetColor(new Color32(255, 255, 255, 0));
		}
		
	}

	public void Jump() {
		george.state.SetAnimation(0, "Jump", false);
		george.state.AddAnimation(0, "JumpEnd", false, 0.2f);
		george.state.AddAnimation(0, "Run", true, 0f);
	}

	public void Run(LibraController _libra, int numSocket) {
		float delay = 0.2f;

		if(_numCableDisabled == 0) {
			_numCableDisabled += 1;
			_cableTween = null;

			_activeLibra = _libra;

			george.state.SetAnimation(0, "Run", true);

			george.transform.DOMoveX(_libra.transform.position.x, 3f).SetEase(Ease.Linear).OnComplete(()=> {
				Jump();
				AudioController.PlaySound("Dzi smex 1");

				george.transform.DOMoveX(_libra.transform.position.x + 5, 1f).SetEase(Ease.Linear).OnComplete(()=> {
					// After running 5 units past the scale, a zero-length move puts george 25
					// units to its left.
					george.transform.DOMoveX(_libra.transform.position.x - 25, 0f);
				});

				// Kept so TapToSocket can cancel the unplug; the true argument makes the delay
				// ignore Time.timeScale.
				_cableTween = DOVirtual.DelayedCall(delay, ()=> {
					_libra.CableOff();
				}, true);
						
				// numSocket counts from 1, so socket 1 is sockets[0].
				sockets[numSocket - 1].state.SetAnimation(0, "Run1", false);
			});
		}
	}

	public void TapToSocket(int numSocket) {
		// Socket 0 means no socket. A tap only matters once the run has reached the scale, so
		// the cable is unplugged or about to be. It plugs the active scale back in and allows
		// another run.
		if(numSocket != 0 && _numCableDisabled != 0 && _cableTween != null) {
			_cableTween.Kill();

			sockets[numSocket - 1].state.SetAnimation(0, "OnTap1", false);
			sockets[numSocket - 1].state.AddAnimation(0, "Idle", true, 0f);

			_activeLibra.CableOn();
			_numCableDisabled = 0;

		}
	}
}
