/*
 * A gift box that, once Active is called, shakes endlessly and accepts one tap through EasyTouch.
 * The tap applies a random Spine skin and plays the opening animation. Five seconds later it ends
 * the playground and slides the box off to the right. The touch listener lives only between
 * OnEnable and OnDisable.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;

public class Present : MonoBehaviour {
	   bool isActive;
	   public SkeletonAnimation skeleton;
	   private Tween scale;
	   public GameObject fx;
	   private int _countap;
	   public GameObject pack;
	
	   void Start() {
		  _countap = 2;
	   }
	   public void Active(){
     	DOVirtual.DelayedCall(.6f, ()=>{
     		// The shake loops until Touch kills it. isActive is only set after the 0.6 s delay, so
     		// earlier taps are ignored.
     		scale = transform.DOShakeScale(1f, Vector2.one * 1.3f, 5, 90f).SetLoops (-1);
     		fx.SetActive(true);
     		isActive = true;
			}, true);
     }
     private void Touch(){
     	// The integer overload excludes the upper bound, so the skin name is one of "3" to "6".
     	string rand = Random.Range (3, 7).ToString ();
     	scale.Kill();
     	transform.localScale = Vector2.one;
     	//скин
     	skeleton.skeleton.SetSkin (rand);

		skeleton.state.SetAnimation(0, "OpenBox", false);
		skeleton.state.AddAnimation(0, "Idle", false, 0);

     	DOVirtual.DelayedCall(5f, ()=>{
				HomeBackPlayground.Instance.End();
				transform.DOMove(Vector2.right * 20, 0.5f).OnComplete(()=> {
					fx.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
				});
			   }, true);
		}
     /// <summary>
     /// Shows either the Spine box or the pack object, never both.
     /// </summary>
     public void Init(bool active){
		skeleton.gameObject.SetActive(active);
		pack.SetActive(!active);
     }
     void Update(){
     }

	public void OnEnable(){
		   EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;	   
	   }
    private void EasyTouch_On_TouchDown(Gesture gesture){
    	if (gesture.pickedObject != null && isActive){
    		 if (gesture.pickedObject == gameObject){
    		 	 // Cleared before Touch runs, so a second tap cannot reopen the box.
    		 	 isActive = false;
    		 	 Touch();
    			}
		   }
      }
	   public void OnDisable(){
		   EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
    }
}
