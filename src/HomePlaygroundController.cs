/*
 * Runs a scripted home scene in which the mother hands over either a journal or a shopping list
 * while Spine characters act out timed dialogue. Start picks one of the two at random and calls
 * MamShowTask. MamShowTask plays an intro chain of delayed calls and ends in ShowTask, which moves
 * the object into view and then enables the list buttons or the book tutorial. Closing the book
 * leads into the list. MamList.OnClose then replays the list or runs End, which shows a choice
 * panel whose two handlers set George's state and load the road scene. Delayed calls are kept in
 * tweeens so OnDisable can kill them, and MamTweeen tracks the mother's pending step for Skip.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;
using FenveFen;
using Spine;
using Spine.Unity;
using Random = UnityEngine.Random;

public class HomePlaygroundController : MonoBehaviour
{
    /// <summary>
    /// Filled by MamShowTask and CloseBook so Skip can call ShowTask again with the same object,
    /// scale, offset and list flag.
    /// </summary>
    private  cardOptions _tergetCardOptions;
    
    /// <summary>
    /// Assigned in Awake, so other objects can reach the controller once it has woken.
    /// </summary>
    public static HomePlaygroundController Instance;

    /// <summary>
    /// On_OpenBook is raised by ActiveJournal and On_CloseBook by CloseBook. Both are invoked
    /// directly, so a handler must be attached before the book opens or closes.
    /// </summary>
    public static Action On_OpenBook;
    public static Action On_CloseBook;
    public Canvas journal;
    public SkeletonAnimation georg;
    public SkeletonAnimation dad;
    public SkeletonAnimation mam;
    public SkeletonAnimation hippo;
    public Transform tableGeorgeChoice;
    public MamList list;
    public Transform mamsArm;
    
    /// <summary>
    /// Chosen in Start, where 0 from Random.Range(0, 2) means journal. End later copies it into
    /// BufferManager's Present variable.
    /// </summary>
    public bool showJournal;
    public Transform dolly;
    public Transform chair;
    public Transform hippoArm;
    public Transform exitPoint;

    public HomeTutorial tutorial;
    public GameObject btnCloseBook;
    private bool _skip;
    /// <summary>
    /// Holds the newest delayed call of the mother's dialogue. Each step reassigns it, so Skip
    /// always kills whichever step is still pending.
    /// </summary>
    private Tween MamTweeen;
    
    public Animal parrot;
    public Transform pointForParrot;

    
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// True only while the skip button is shown, and Skip does nothing otherwise.
    /// </summary>
    private bool skipActive;
    public void AddObjectInBook(Transform point)
    {
        tutorial.AddPointInBook(point);
    }
    /// <summary>
    /// Rebinds the list and offers skip again. CloseBook and ListOnClose call it just before
    /// ShowTask, and ShowTask turns skip off once the object is handed over.
    /// </summary>
    public void Repeat()
    {
        list.Binding();
        SetActivateSkip(true);
    }

    /// <summary>
    /// Turns the canvas into a world-space object carried by the mother's arm. The 0.002 scale maps
    /// canvas units to world units, so a 500-unit-wide panel becomes one world unit wide.
    /// </summary>
    private void InitJournal()
    {
        journal.renderMode = RenderMode.WorldSpace;
        journal.transform.parent = mamsArm;
        journal.transform.localPosition = Vector2.zero;
        journal.transform.localScale = Vector3.one * 0.002f;

        journal.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Enabling only works if the PlayerPrefs key "skip" exists. Both exit handlers write that key
    /// before loading the road scene, so skip is offered only after the scene has been finished
    /// once on this device. Disabling always hides the button.
    /// </summary>
    private void SetActivateSkip(bool active)
    {
        if (active)
        {
            if (PlayerPrefs.HasKey("skip"))
            {
                skipActive = true;
                btnSkip.SetActive(true);
            }
        }
        else
        {
            skipActive = false;
            btnSkip.SetActive(false);
        }
    }
    
    public void Skip()
    {
        if (skipActive)
        {
            btnSkip.SetActive(false);
            SetActivateSkip(false);
            AudioController.Release(true);
            // Skip replays the task through ShowTask with skip set, so the department line is not
            // played and the mother goes straight to handing over the card.
            // Kills only the tween most recently stored in MamTweeen; earlier delayed calls in the
            // chain that already fired are unaffected.
            MamTweeen.Kill();
            ShowTask(_tergetCardOptions.showingOb, _tergetCardOptions.scale, _tergetCardOptions.offset, _tergetCardOptions.isList,true);
        }
        
    }

    /// <summary>
    /// Moves focusPoint to three units above the target over half a second. For example, a target
    /// at (2, -4) moves focusPoint to (2, -1).
    /// </summary>
    private void SetFocus(Vector2 position)
    {
        
            focusPoint.DOMove((position + Vector2.up * 3), 0.5f);
    }

    /// <summary>
    /// Saves the options first so Skip can reuse them. Each following step waits for the length
    /// returned by AudioController.PlaySound, so every action starts when the previous line ends.
    /// The first step waits two seconds longer than the hippo's opening line.
    /// </summary>
    public void MamShowTask(Transform showingOb,float scale = 1.02f,float offset = 1f, bool isList = true)
    {
        _tergetCardOptions.showingOb = showingOb;
        _tergetCardOptions.scale = scale;
        _tergetCardOptions.offset = offset;
        _tergetCardOptions.isList = isList;
        
        // Defaults for the shopping-list path. The journal path replaces them below, because there
        // the mother rather than the father speaks the final line.
        string[] voice = {"dh-1", "dh-2"};
        string mamVoice = "mp_add_19";
        
        tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("hp-2") + 2f, () =>
        {
            mam.state.SetAnimation(0,"Walk",true);
            if (isList)
                list.InitLsit();
            else
            {
                voice = new[] {"mp_add_24"};
                mamVoice = "mp_add_23";
            }
            // Walks the mother to pointForMam in 1.5 s on the x axis only, keeping her current
            // height.
            mam.transform.DOMoveX(pointForMam.position.x, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Skip becomes available only once the mother has arrived, and it stays available
                // until ShowTask hands the object over.
                SetActivateSkip(true);
                mam.state.SetAnimation(0, "SayCycle", true);
                SetFocus(mam.transform.position);
                tweeens.Add(MamTweeen = DOVirtual.DelayedCall(AudioController.PlaySound(mamVoice), () =>
                {
                    mam.state.SetAnimation(0, "Idle2", true);
                    
                        georg.state.SetAnimation(0, "GetUp", false);
                        georg.state.AddAnimation(0, "Happy", false, 0);
                        georg.state.AddAnimation(1, "Idle2", false, 0);

                        hippo.state.SetAnimation(0, "GetUp", false);
                        hippo.state.AddAnimation(0, "Happy", true, 0.1f);

                    tweeens.Add(MamTweeen = DOVirtual.DelayedCall(AudioController.PlaySound("hp-3"),()=>
                    {
                        hippo.state.SetAnimation(1, "Idle2",false);
                    
                        dad.state.SetAnimation(0, "GetUp", false);
                        dad.transform.DOMoveX(dad.transform.position.x + 0.1f,1f);
                        dad.state.AddAnimation(0,"Idle3",false,0);

                        georg.state.SetAnimation(2, "Happy", true);
                        tweeens.Add(MamTweeen = DOVirtual.DelayedCall(AudioController.PlaySound("ji-1"),()=>
                        {
                            georg.state.SetAnimation(2, "Idle2", true);
                            // The final speaker depends on the path. The father announces the
                            // list, and the mother introduces the journal.
                            if (isList)
                            {
                                dad.state.SetAnimation(0,"SayCycle",true);
                                SetFocus(dad.transform.position);
                            }
                            else
                            {
                                SetFocus(mam.transform.position);
                                mam.state.SetAnimation(0,"SayCycle",true);
                            }
                            tweeens.Add(MamTweeen = DOVirtual.DelayedCall(AudioController.PlaySound(voice),()=>
                            {
                                dad.state.AddAnimation(0,"Idle3",false,0);
                                mam.state.SetAnimation(0,"Idle2",true);
                                // Called without skip, so ShowTask plays the department line first
                                // when this is a list.
                                ShowTask(showingOb,  scale, offset,  isList);
                            }));
                        }));
                        
                    }));
                   

                }));
            });
        }));
    }
    
    /// <summary>
    /// Speaks an optional line, then detaches showingOb, places it at the mother's arm and tweens
    /// it to its shown position, rotation and scale over one second. When the scale tween
    /// completes, it hands control to the list buttons or the journal tutorial.
    /// </summary>
    public void ShowTask(Transform showingOb,float scale = 1.02f,float offset = 1f,bool isList = true,bool skip = false)
    {
        float delay = 0;
        
        float angle = 9f;

        string voice = string.Empty;
        // A department line is chosen only for a list that is not being skipped. Journals, skips
        // and departments other than these three leave voice empty.
        if (isList && !skip)
        {
            if (list.ActiveDepartmentsList == EnumsOfGame.Department.FruitAndVegetable)
            {
                voice = "mp_add_21";
            }

            if (list.ActiveDepartmentsList == EnumsOfGame.Department.CheeseAndMeat)
            {
                voice = "mp_add_22";
            }

            if (list.ActiveDepartmentsList == EnumsOfGame.Department.Main)
            {
                voice = "mp_add_20";
            }
        }

        // Track 1 is used here so the talking animation layers over whatever track 0 is playing.
        mam.state.SetAnimation(1, "SayCycle", true);
        SetFocus(mam.transform.position);

        tweeens.Add(MamTweeen = DOVirtual.DelayedCall(AudioController.PlaySound(voice), () =>
        {
            mam.state.SetAnimation(1,"List",false);
            mam.state.AddAnimation(1,"Idle2",true,0);
            // The journal canvas gets a raised sorting order and a different layer before it is
            // shown.
            if (!isList)
            {
                journal.sortingOrder = 20;
                journal.gameObject.layer = 12;
            }
            // After unparenting, local position equals world position. The object therefore
            // travels from the arm to (offset, offset): (1, 1) for the list and the origin for the
            // journal.
            showingOb.parent = null;
            showingOb.position = mamsArm.position;
            showingOb.DOLocalMove(Vector2.one * offset,1f).SetDelay(delay);
            // The list is shown tilted by 9 degrees and the journal upright, which overrides the
            // starting value of angle.
            if (isList)
                angle = 9f;
            else
                angle = 0;
            SetActivateSkip(false);
            showingOb.DORotate(Vector3.forward * angle, 1f, RotateMode.FastBeyond360).SetDelay(delay);
            showingOb.DOScale(Vector3.one * scale, 1f).SetDelay(delay).OnComplete(() =>
            {
                if(isList)
                    ActiveBtnList();
                else
                    ActiveJournal();
            });
        }));
        
    }
    
    private void ActiveBtnList()
    {
        list.ButtonEnable();
    }

    public void TapObjectInPage()
    {
        tutorial.TapPointInPage();
    }
    
    bool journalActive;

    public bool GetActiveJournal()
    {
        return journalActive;
    }
    
    /// <summary>
    /// Initialises and starts the tutorial before flagging the journal active and raising
    /// On_OpenBook. GetActiveJournal reports the flag from then on.
    /// </summary>
    private void ActiveJournal()
    {
        tutorial.Init();
        journalActive = true;
        tutorial.StartTutorial();
        tutorial.PlayTapPageObject();
        On_OpenBook();
    }

    /// <summary>
    /// Subscribed to MamList.OnClose. Repeat shows the list again after one second with the default
    /// list placement, and the saved skip options are left unchanged. Otherwise the scene moves on
    /// to End.
    /// </summary>
    public void ListOnClose(bool repeat)
    {
        if (repeat)
        {
            mam.state.SetAnimation(0,"Say",true);
            SetFocus(mam.transform.position);
            Repeat(); 
            tweeens.Add(MamTweeen = DOVirtual.DelayedCall(1f,()=>
            {
                ShowTask(list.transform,1.02f,1,true, false);
                mam.state.SetAnimation(0, "Idle2", true);
            }));
        }
        else
        {
            End();
        }
        
    }

    /// <summary>
    /// Stores which object was shown, then plays the closing dialogue. It ends by growing
    /// tableGeorgeChoice from the zero scale set in Start, which reveals the choice. These calls
    /// never touch MamTweeen, so Skip cannot cut them short.
    /// </summary>
    void End()
    {
        BufferManager.SetVar(BufferManager.Vars.Present,showJournal);
        dad.state.SetAnimation(0, "SayCycle",true);
        SetFocus(dad.transform.position);
        tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("dh-3"),()=>
        {
            
            dad.state.AddAnimation(0,"Idle3",false,0);

            hippo.state.SetAnimation(3,"PutTheDoll",false);
            // Releases the doll half a second into the hippo's PutTheDoll animation, so it stays
            // where it was placed.
            tweeens.Add(DOVirtual.DelayedCall(0.5f, () =>
            {
                dolly.parent = null;
                dolly.GetComponent<SpriteRenderer>().sortingOrder = 2;
            }));
            
            
            georg.state.SetAnimation(4, "Happy", false);
            SetFocus(georg.transform.position);
            hippo.state.AddAnimation(5, "Idle5", true, 0);
            georg.state.SetAnimation(4, "Happy", false);
            georg.state.AddAnimation(0, "Idle2", false, 0);

            tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound(new[] {"ji-2", "ji-3"}), () =>
            {
                hippo.state.SetAnimation(7,"Say",true);
                SetFocus(hippo.transform.position);
                tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("hp-11"),()=>
                {
                    hippo.state.SetAnimation(9,"Idle2", true);
                    georg.state.SetAnimation(9, "Sad", false);
                    tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("ji-5"),()=>
                    {
                        georg.state.SetAnimation(0,"Idle3",true);
                        mam.state.SetAnimation(1,"SayCycle",true);
                        SetFocus(mam.transform.position);
                        tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("mp_add_26"),()=>
                        {
                            
                            mam.state.SetAnimation(1,"Idle2",true);
                            tableGeorgeChoice.DOScale(Vector3.one, 0.5f);
                        }));
                    }));
                }));
            }));
        }));
    }

    /// <summary>
    /// Marks George as not active and hides the choice panel. The hippo walks to a point offset
    /// from the chair and picks it up by parenting it to its arm, so the chair follows the hippo to
    /// the fixed seat position. The chair is then released with its rotation reset, George sits
    /// down, and the hippo walks out.
    /// </summary>
    public void GeorgetStaysAtHome()
    {
        BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive,false);
        Vector3 tmp = new Vector3(-0.2f, -0.4f, 0);
        hippo.state.SetAnimation(10,"Say",true);
        SetFocus(hippo.transform.position);
        tableGeorgeChoice.DOScale(Vector3.zero, 0.5f);
        tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("hp-12"),()=>
        {
            hippo.state.SetAnimation(10,"Walk",true);
            hippo.transform.DOMove(chair.position + tmp,1f).OnComplete(() =>
            {
                chair.parent = hippoArm;
                hippo.state.SetAnimation(10,"Walk2",true);
                georg.state.SetAnimation(10,"Walk",true);
                georg.transform.DOMove(new Vector2(3.8f, -4.2f),1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    georg.state.SetAnimation(10,"Idle3",true);
                });
                hippo.transform.DOMove(new Vector2(1.48f, -3.79f),1).OnComplete(() =>
                {
                    hippo.state.SetAnimation(10,"PutTheSit",false);
                    tweeens.Add(DOVirtual.DelayedCall(0.5f,() =>
                    {
                        chair.parent = null;
                        chair.rotation = Quaternion.Euler(0,0,0);
                        hippo.state.SetAnimation(10,"SayCycle",true);
                        SetFocus(hippo.transform.position);
                        tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("hp-13"), () =>
                        {
                            tweeens.Add(DOVirtual.DelayedCall(0.5f, () =>
                            {
                                georg.state.SetAnimation(11,"SirDown",false);
                                georg.state.AddAnimation(11,"Idle4",true,0);
                                hippo.state.SetAnimation(11,"Idle2", false);
                                tweeens.Add(DOVirtual.DelayedCall(0.5f, () =>
                                {
                                    hippo.state.TimeScale = 1.5f;
                                    georg.state.TimeScale = 1.5f;
                                    hippo.transform.DOMove(exitPoint.position, 4).SetEase(Ease.InSine);
                                    // Negating scale x with zero duration flips the hippo at once,
                                    // so it faces the exit.
                                    hippo.transform.DOScaleX(hippo.transform.localScale.x * -1, 0);
                                    hippo.state.SetAnimation(11, "Walk", true);
                                    // The scene switches two seconds into the hippo's four-second
                                    // walk, so the exit is not reached first.
                                    tweeens.Add(DOVirtual.DelayedCall(2,() =>
                                    {
                                        SceneLoader.Instance.SwitchToScene(Scenes.RoadScene);
                                        // Writes the key that SetActivateSkip checks, so skip is
                                        // offered on later visits.
                                        PlayerPrefs.SetString("skip",string.Empty);
                                    }));
                                })); 
                            }));
                            
                        }));
                    }));
                });   
            });
            
        }));
    }

    /// <summary>
    /// Marks George as active and sends him toward the exit at once. The hippo follows after its
    /// line. Both animations run at 1.8 times speed, and the road scene loads when the hippo's
    /// five-second walk completes.
    /// </summary>
    public void GeorgeGoToTheSupermarket()
    {
        BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive,true);
        hippo.state.SetAnimation(10,"SayCycle", true);
        SetFocus(hippo.transform.position);
        tableGeorgeChoice.DOScale(Vector3.zero, 0.5f);
        hippo.state.TimeScale = 1;
        georg.state.TimeScale = 1.8f;
        
        georg.state.SetAnimation(11,"Walk",true);
        georg.transform.DOScaleX(georg.transform.localScale.x * -1,0);
        georg.transform.DOMove(exitPoint.position,5).SetEase(Ease.Linear);
        
        tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("hp-14"),()=>
        {
            hippo.state.TimeScale = 1.8f;
            hippo.transform.DOScaleX(hippo.transform.localScale.x * -1,0);
            hippo.state.SetAnimation(11,"Walk",true);
            hippo.transform.DOMove(exitPoint.position,5).SetEase(Ease.Linear).OnComplete(() =>
            {
                PlayerPrefs.SetString("skip",string.Empty);
                SceneLoader.Instance.SwitchToScene(Scenes.RoadScene);
            });
        }));
    }
   

    private void State_End(TrackEntry trackEntry)
    {
    }

    /// <summary>
    /// Created in Start. Only delayed calls are added, so the movement and scale tweens started
    /// inside them are not killed by OnDisable.
    /// </summary>
    private List<Tween> tweeens;
    /// <summary>
    /// Each subscription here is removed again in OnDisable.
    /// </summary>
    public void OnEnable()
    {
        MamList.OnClose += ListOnClose;
        Book.On_Flip += BookOnFlip;
        EasyTouch.On_TouchStart += EasyTouch_On_TouchDown;

    }

    private void EasyTouch_On_TouchDown(Gesture gesture)
    {
        
    }

    public void BookOnFlip()
    {
        tutorial.FlipPage();
    }

    /// <summary>
    /// Kills every stored delayed call so none fires on this disabled object, then releases audio.
    /// </summary>
    public void OnDisable()
    {
        MamList.OnClose -= ListOnClose;
        Book.On_Flip -= BookOnFlip;
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchDown;
        for (int i = 0; i < tweeens.Count; i++)
        {
            tweeens[i].Kill();
        }
        AudioController.Release();
    }


    /// <summary>
    /// Releases the tutorial, creates a new game task and raises On_CloseBook. It then slides the
    /// journal's first child 500 local units along x. Once that finishes, the journal is hidden,
    /// the mother speaks, and the list is set up and handed over like a repeat.
    /// </summary>
    public void CloseBook()
    {
        tutorial.Releas();
        GameTaskController.Instance.CreateGameTask();
        btnCloseBook.SetActive(false);
        On_CloseBook();

        journal.transform.GetChild(0).DOLocalMoveX(500, 0.5f).OnComplete(() =>
        {
            

            journal.gameObject.SetActive(false);

            mam.state.SetAnimation(1, "SayCycle",true);
            SetFocus(mam.transform.position);
            tweeens.Add(DOVirtual.DelayedCall(AudioController.PlaySound("mp_add_25"), () =>
            {
                
                mam.state.SetAnimation(0, "Idle2", true);
                list.gameObject.SetActive(true);
                list.Init();
                list.InitLsit();
                // Sets the skip target to the list, as shown by the ShowTask call below.
                _tergetCardOptions.showingOb = list.transform;
                _tergetCardOptions.scale = 1.02f;
                _tergetCardOptions.offset = 1;
                _tergetCardOptions.isList = true;
                Repeat();
                ShowTask(list.transform, 1.02f, 1, true, false);
                
            }));
        });
    }

    /// <summary>
    /// Everything ShowTask needs to replay a hand-over.
    /// </summary>
    struct cardOptions
    {
        public Transform showingOb;
        public float scale;
        public float offset;
        public bool isList;
    }
    
    
    
    public Transform focusPoint;
    public Transform pointForMam;

    public GameObject btnSkip;

    public ContentsController contentsInBookController;

    /// <summary>
    /// tweeens must exist before MamShowTask adds to it. The choice panel starts at zero scale so
    /// End can grow it. Random.Range with integers excludes the upper bound, so val is 0 or 1 with
    /// equal chance.
    /// </summary>
    private void Start()
    {
        
        journalActive = false;
            
        AudioController.PlayMusic("Kid lounge 3 Loop");
        tweeens = new List<Tween>();

        parrot.GoTo(pointForParrot.position, 1);
        int val = Random.Range(0, 2);
           
        InputManager.Instance.Init();
        GameTaskController.Instance.Release();
        _skip = false;

        if (val == 0)
        {
            showJournal = true;
        }
        else
        {
            showJournal = false;
        }

        SetActivateSkip(false);
        btnCloseBook.SetActive(false);


        tableGeorgeChoice.transform.localScale = Vector3.zero;
        journal.gameObject.SetActive(false);

        
        GameTaskController.Instance.CreateGameTask();
        
        
        // The journal uses a tiny scale and no offset to fit its canvas scaling. The list uses
        // scale 1.02 and an offset of 1.
        if (showJournal)
        {
            list.gameObject.SetActive(false);
            InitJournal();
            
            MamShowTask(journal.transform,0.03f,0f,false);
        }
        else
        {
            journal.gameObject.SetActive(false);
            list.Init();
            
            MamShowTask(list.transform,1.02f,1f);
        }
        
    }

 
    private void Update()
    {
    }
}
