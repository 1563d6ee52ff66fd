/*
 * Drives a character that runs to one of the cable sockets, unplugs it and runs off, and lets the
 * player plug the cable back in by tapping. Run or RunVegAndFruitsScene stores the socket number
 * in _numCableDisabled and tweens the character to the socket. A short delayed call then switches
 * the slicer or scales off and sets tapActive. TapToSocket acts only when tapActive is set and the
 * tapped number matches. It then turns the device back on and clears the counter so the next run
 * can start. Disconnect and reconnect are announced through two static hooks.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;

public class BadJeorgeController : MonoBehaviour
{
    /// <summary>
    /// Custom delegate that shadows System.Action inside this class; disconnect listeners receive
    /// the transform of the unplugged socket.
    /// </summary>
    public delegate void Action(Transform point);

    public static event Action On_CableDisconnect;
    /// <summary>
    /// A plain static delegate field rather than an event, raised with no arguments when the
    /// matching cable is plugged back in.
    /// </summary>
    public static System.Action On_CableConnect;

    public SkeletonAnimation george;
    public SkeletonAnimation socket;
    public SlicerController slicer;
    public LibraController libra;
    public Transform[] socketPoints;
    private Tween _cableTween;
    /// <summary>
    /// Number of the socket being unplugged: 1 means the slicer and any other value means the
    /// scales; 0 means no run is in progress.
    /// </summary>
    private int _numCableDisabled;
    /// <summary>
    /// Set by the delayed call once the cable is off and cleared by a matching tap; Run refuses to
    /// start while it is set.
    /// </summary>
    private bool tapActive;


    private void Start()
    {
        george.state.SetAnimation(0, "Jump", false);
        socket.state.SetAnimation(0, "Idle", true);
    }

    private void OnDisable()
    {
        // Stops a pending delayed call so it does not run CableOff or set tapActive after this
        // object is disabled.
        _cableTween.Kill();
    }

    public void Jump()
    {
        george.state.SetAnimation(0, "Jump", false);
        // JumpEnd is queued with a .2 s delay and the looping Run after it, so the character lands
        // into a run.
        george.state.AddAnimation(0, "JumpEnd", false, .2f);
        george.state.AddAnimation(0, "Run", true, 0f);
    }

    public void Run(int numSocket)
    {
        // The lambdas below capture this variable, so the delayed call sees the value assigned at
        // the end of the block: 1 s for socket 1 and 1.3 s otherwise.
        float delay=.2f;
        if (_numCableDisabled == 0 && !tapActive)
        {
            _numCableDisabled = numSocket;
            george.state.SetAnimation(0, "Run", true);
            // Socket numbers start at 1, hence the -1 index; the run lasts numSocket + 1 seconds,
            // e.g. 3 s to socket 2.
            george.transform.DOMoveX(socketPoints[_numCableDisabled - 1].position.x, (_numCableDisabled + 1)).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                On_CableDisconnect?.Invoke(socketPoints[_numCableDisabled - 1]);
                if (_numCableDisabled == 1)
                {
                    slicer.CableOff();
                }
                else
                {
                    libra.CableOff();
                }
                // Integer division: the exit leg takes 2 s after socket 1 (2 - 0) and 1 s after
                // socket 2, then the character snaps to x = -12.
                george.transform.DOMoveX(12f, 2 - _numCableDisabled / 2).SetEase(Ease.InOutQuad).OnComplete(() => {
                    george.transform.DOMoveX(-12f, 0).OnComplete(()=> {
                    }); 
                });
                Jump();
                AudioController.PlaySound("Dzi smex 1");
                _cableTween = DOVirtual.DelayedCall(delay, () =>
                {
                    if(_numCableDisabled == 1)
                    {
                        slicer.CableOff();
                    }
                    else
                    {
                        libra.CableOff();
                    }
                   
                    tapActive = true;
                });
                // Plays the socket's unplug clip for this number, e.g. Run2.
                socket.state.SetAnimation(0, "Run" + _numCableDisabled, false);
            });

            if(_numCableDisabled == 1)
            {
                delay = 1f;
            }
            else
            {
                delay = 1.3f;
            }
        }
    }

    public void RunVegAndFruitsScene(LibraController _libra, SkeletonAnimation socet)
    {
        float delay = .2f;
        // Unlike Run, this checks only the counter, not tapActive.
        if (_numCableDisabled == 0 )
        {
            // The scales' socket is 2, as in Run, and TapToSocket plugs this scale back in.
            _numCableDisabled = 2;
            // Replaces the stored scales so TapToSocket turns this one back on.
            libra = _libra;
            george.state.SetAnimation(0, "Run", true);
            george.transform.DOMoveX(_libra.transform.position.x, 1f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                Jump();
                // The run counter is 2 here, so this leg lasts 2 - 1 = 1 s.
                george.transform.DOMoveX(12f, 2 - _numCableDisabled / 2).SetEase(Ease.InOutQuad).OnComplete(()
                    =>
                {
                    george.transform.DOMoveX(-12f, 0);

                });
                _cableTween = DOVirtual.DelayedCall(delay, () =>
                {
                    _libra.CableOff();
                    tapActive = true;
                });
                socket.state.SetAnimation(0,"Run" + _numCableDisabled, false);
            });
        }
    }


    public void TapToSocket(int numSocket)
    {

        // Socket 0 is ignored, as is a tap with no run pending or one made before the delayed call
        // has fired.
        if (numSocket != 0)
        {
            if (_numCableDisabled != 0)
            {
                if (tapActive )
                {
                    if (_numCableDisabled == numSocket)
                    {
                        tapActive = false;
                        On_CableConnect?.Invoke();
                        _cableTween.Kill();
                        socket.state.SetAnimation(0, "OnTap" + numSocket, false);
                        socket.state.AddAnimation(0, "Idle", true, 0f);

                        if (numSocket == 1)
                        {
                            slicer.CableOn();
                        }
                        else
                        {
                            libra.CableOn();
                        }
                        // Clearing the counter lets the next Run or RunVegAndFruitsScene begin.
                        _numCableDisabled = 0;
                    }
                }
            }
        }
    }

}
