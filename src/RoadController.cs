/*
 * Plays a two-leg car journey with Spine. Start reads the George flag and the previous scene from
 * BufferManager, picks the background and facing, subscribes to the car's Spine events, and starts
 * Journey1 after 1 s. The Journey1End event swaps the background and starts Journey2 after 2 s.
 * Journey2End loads the main department scene, or the home-back scene when the trip began there.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using FenveFen;
using UnityEngine.SceneManagement;

public class RoadController : MonoBehaviour
{
    public SkeletonAnimation carAnimation;
    public SkeletonAnimation[] animations;
    public SpriteRenderer background;
    public Sprite[] sprites;
    private bool georgeIsActive;
    public Transform animationsTr;
    public GameObject packages;

    /// <summary>
    /// The car plays name + "Car" and every other skeleton plays name + its GameObject name. The
    /// sound is "Mashina " followed by numState, so ("Journey2", 2, 2) plays "Mashina 2" after 2 s.
    /// </summary>
    void StartAnimation(string name, float delay = 0, int numState = 1)
    {
      DOVirtual.DelayedCall(delay, () =>
      {
        carAnimation.state.SetAnimation(0, name + "Car" , false);
        for(int i = 0; i < animations.Length; i++)
        {
          animations[i].state.SetAnimation(0, name + animations[i].gameObject.name , false);
        }
        AudioController.PlaySound("Mashina " + numState);
      }, true);
    }

   public void OnEnable()
	 {
	 }
	   public void OnDisable()
	   {
       carAnimation.state.Event -= this.State_Event;
     }
    void Start()
    {
      AudioController.PlayMusic("Loop 28 song");
      packages.SetActive(false);
      // A missing buffer value is treated as George being active.
      if(BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive) != null)
      {
        georgeIsActive = (bool)BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive);
      }
      else
      {
        georgeIsActive = true;
      }

      if(georgeIsActive)
      {
        // The last skeleton in animations is the one shown only when georgeIsActive is true.
        animations[animations.Length - 1].gameObject.SetActive(true);
      }
      else
      {
        animations[animations.Length - 1].gameObject.SetActive(false);
      }

      // PreviousScene must be stored in the buffer, because the unboxing cast needs a value.
      if((Scenes)BufferManager.GetVar(BufferManager.Vars.PreviousScene) != Scenes.MainDepartmentScene)
      {
        background.sprite = sprites[0];
      }
      else
      {
        packages.SetActive(true);
        background.sprite = sprites[1];
        // Mirrors the animations horizontally for the trip that starts from the main department.
        animationsTr.localScale = new Vector2(-1f,1f);
      }

      // The subscription happens only here, while OnDisable removes it, so it is added once per
      // Start.
      carAnimation.state.Event += this.State_Event;
      StartAnimation("Journey1", 1, 1);

    }

  private void State_Event(TrackEntry trackEntry, Spine.Event e)
  {
    if (e.Data.name == "Journey1End")
    {
      GoToMarket();
    }

    if (e.Data.name == "Journey2End")
    {
      if((Scenes)BufferManager.GetVar(BufferManager.Vars.PreviousScene) != Scenes.MainDepartmentScene)
      {
        SceneLoader.Instance.SwitchToScene(Scenes.MainDepartmentScene, SceneLoader.TransitionMethod.Default);
      }
      else
      {
         SceneLoader.Instance.SwitchToScene(Scenes.HomeBackScene, SceneLoader.TransitionMethod.Default);
      }
    }
  }

  private void GoToMarket()
  {
    if((Scenes)BufferManager.GetVar(BufferManager.Vars.PreviousScene) != Scenes.MainDepartmentScene)
    {
      // Switches to whichever background Start did not pick.
      background.sprite = sprites[1];
    }
    else
    {
      background.sprite = sprites[0];
    }

    StartAnimation("Journey2", 2, 2);
  }

    void Update(){}
}
