/*
 * Plays the scripted return home and then leaves for the home scene or hands out a present. Start
 * reads the Present and GeorgeIsActive flags from BufferManager, defaulting to true and false. It
 * then shows one of the two George skeletons, initialises the present and runs StartAnimation.
 * That sequence is a chain of DOTween callbacks: George gets up, the camera pans out and back
 * while the players walk in, then the hippo and mum speak, each waiting for the value PlaySound
 * returns. presentActive picks the final step.
 */
using DG.Tweening;
using FenveFen;
using Spine.Unity;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class HomeBackPlayground : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awoken instance.
    /// </summary>
    public static HomeBackPlayground Instance;
    public SkeletonAnimation georgInHome;
    public SkeletonAnimation georgInSupermarket;
    public SkeletonAnimation dad;
    public SkeletonAnimation mam;
    public SkeletonAnimation hippo;
    public Transform players;
    /// <summary>
    /// Chooses which George is shown and whether the supermarket George switches to Idle3 once the
    /// players arrive.
    /// </summary>
    public bool georgIsActive;
    public Present present;
    public List<Transform> packsTr;
    public Transform pointInTable;
    /// <summary>
    /// Decides at the end of StartAnimation between SetPresent and switching to HomeScene.
    /// </summary>
    private bool presentActive;


    public void Awake()
    {
        Instance = this;
    }

    public void StartAnimation()
    {
        georgInHome.state.SetAnimation(0, "Idle4", false);
        // After 3 s George is flipped and placed instantly, using zero-length tweens. GetUp then
        // Happy are queued on track 0, and a 1 s call queues a looping Idle2.
        DOVirtual.DelayedCall(3, () =>
        {
            georgInHome.transform.DOScaleX(-1, 0);
            georgInHome.transform.DOLocalMoveX(1.8f, 0, false);
            georgInHome.state.SetAnimation(0, "GetUp", false);
            georgInHome.state.AddAnimation(0, "Happy", false,0);
            DOVirtual.DelayedCall(1, () =>
            {
                georgInHome.state.AddAnimation(0, "Idle2", true,0);
            });
            Camera.main.transform.DOMoveX(-15, 2).SetEase(Ease.InSine).OnComplete(() =>
            {
                // Both tweens start together: players take 6 s and the camera 4.6 s. Speech begins
                // 0.5 s after the camera stops, at 5.1 s, while the players are still moving.
                players.DOMoveX(-2, 6, false).OnComplete(() =>
                {
                    georgInHome.state.AddAnimation(0, "Happy", true,0);
                    mam.state.SetAnimation(0,"Idle", true);
                    dad.state.SetAnimation(0,"Idle4", true);
                    hippo.state.SetAnimation(0,"Idle4", true);
                    if (georgIsActive)
                    {
                        georgInSupermarket.state.SetAnimation(0, "Idle3", true);
                    }
                });
                Camera.main.transform.DOMoveX(0, 4.6f, false).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        // Talking runs on track 1 so it layers over the track-0 idle. The value
                        // PlaySound returns is used as the delay before the next step.
                        hippo.state.SetAnimation(1,"SayCycle",true);
                        DOVirtual.DelayedCall(AudioController.PlaySound("hp-20"), () =>
                        {
                            hippo.state.SetAnimation(1,"Idle4",true);
                            mam.state.SetAnimation(0, "SayCycle3", true);
                            DOVirtual.DelayedCall(AudioController.PlaySound("mp_add_27"), () =>
                            {
                                mam.state.SetAnimation(0,"Idle",true);
                                DOVirtual.DelayedCall(1, () =>
                                {
                                    // The 1 s pause after mum finishes comes before either ending.
                                    if (presentActive)
                                    {
                                        SetPresent();
                                    }
                                    else
                                    {
                                        DOVirtual.DelayedCall(0.2f, () =>
                                        {
                                            SceneLoader.Instance.SwitchToScene(Scenes.HomeScene);
                                        });
                                    }
                                });
                            });
                        });
                    });
                });
            });
        });
    }        

    /// <summary>
    /// Releases audio first, then the hippo talks through a line picked by PlaySound from three
    /// names before the scene switch.
    /// </summary>
    public void End()
    {
        AudioController.Release(true);
        string [] sounds = {"hp-17","hp-18","hp-19"};
        hippo.state.SetAnimation(1, "SayCycle", true);
        DOVirtual.DelayedCall(AudioController.PlaySound(sounds, 0), () =>
        {
            hippo.state.SetAnimation(1, "Idle4", true);
            DOVirtual.DelayedCall(0.5f, () =>
            {
                SceneLoader.Instance.SwitchToScene(Scenes.HomeScene);
            });
        });

    }

    public void SetPresent()
    {
        hippo.state.SetAnimation(1, "SayCycle", true);
        DOVirtual.DelayedCall(AudioController.PlaySound("hp-16"),() =>
        {
            hippo.state.SetAnimation(1,"Idle2",true);
            // Detaching from the parent makes DOMove use world space: over 0.5 s the present moves
            // to the origin, scales to 1.5 and resets its rotation. Active is called at once, not
            // after the tweens.
            present.transform.parent = null;
            present.transform.DOMove(Vector2.zero, 0.5f, false);
            present.transform.DOScale(Vector2.one*1.5f, 0.5f);
            present.transform.DORotate(Vector3.zero, 0.5f);
            present.Active();
        });
    }

    /// <summary>
    /// Staggers packs onto the table: pack i starts after 0.1 + 0.3·i s, so at 0.1, 0.4 and 0.7 s,
    /// each with a random x offset within ±0.2. The shared counter raises the next pack's sorting
    /// order as each lands. Element 0 is raised before the loop, so packsTr must not be empty.
    /// </summary>
    private void PacksGoToTable()
    {
        float speed = 0.2f;
        float delayTmp = 0.1f;
        float xPosition = 0;
        int counter = 0;
        packsTr[counter].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 31;
        for (int i = 0; i < packsTr.Count; i++)
        {
            xPosition = Random.Range(-0.2f, 0.2f);

            packsTr[i].parent = pointInTable;
            packsTr[i].transform.DORotate(Vector3.zero, speed, RotateMode.Fast).SetEase(Ease.OutCirc)
                .SetDelay(delayTmp + (delayTmp + speed) * i);
            packsTr[i].transform.DOMove(pointInTable.position + Vector3.right*xPosition, speed, false).SetEase(Ease.OutCirc).SetDelay(delayTmp + (delayTmp + speed) * i).OnComplete(() =>
            {
                counter++;
                if (counter < packsTr.Count)
                    packsTr[counter].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 31;
                
            });
                
        }
    }

    // Use this for initialization
    void Start()
    {
        AudioController.PlayMusic("Loop 4 song");
        // A null from GetVar means the flag was never stored, so the defaults apply.
        if (BufferManager.GetVar(BufferManager.Vars.Present) != null)
        {
            presentActive = (bool)BufferManager.GetVar(BufferManager.Vars.Present);
        }
        else
        {
            presentActive = true;
        }
        if (BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive) != null)
        {
            georgIsActive = (bool)BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive);
        }
        else
        {
            georgIsActive = false;
        }
        // The present is initialised before StartAnimation so its state is set before SetPresent
        // can run.
        present.Init(presentActive);
        if (georgIsActive)
        {
            georgInHome.gameObject.SetActive(false);
            georgInSupermarket.gameObject.SetActive(true);
        }
        else
        {
            georgInHome.gameObject.SetActive(true);
            georgInSupermarket.gameObject.SetActive(false);
        }
        StartAnimation();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
