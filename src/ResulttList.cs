/*
 * Shows a result list. It slides the list to posX, plays a voice line chosen by whether any value
 * equals 1 and by the "george" tag, then pops in each goods sprite with its value icon one after
 * another. When the last goods icon finishes, it waits 2 seconds and either raises EndResultShow
 * on a first showing or calls PlaygroundController.Instance.MomEndSays. Init, which Start runs,
 * must come first: it collects the child renderers and shrinks them to zero scale.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;

public class ResulttList : MonoBehaviour
{
  public static Action EndResultShow;
  public static Action EndScene;

	public float posX;
	public Transform setPointsOb;
	public Transform setPointsVal;

	public List<Sprite> spritesVal;

  public GameObject personage;

  public Transform List;

  private List<SpriteRenderer> setOb;
  private List<SpriteRenderer> setVal;

  public SpriteRenderer[] skinsElements;
  public Sprite[] skins;

  public void Start()
    {
    	Init();
    }
  	public void Init()
  	{
  		setOb = new List<SpriteRenderer>();
  		setVal = new List<SpriteRenderer>();

  			// Pairs the i-th child of each parent, so setPointsVal needs at least as many children
  			// as setPointsOb.
  			for (int i = 0; i < setPointsOb.childCount; i++)
  			{
  				setOb.Add(setPointsOb.GetChild(i).GetComponent<SpriteRenderer>());
  				setOb[i].transform.localScale = Vector2.zero;

  				setVal.Add(setPointsVal.GetChild(i).GetComponent<SpriteRenderer>());
  				setVal[i].transform.localScale = Vector2.zero;
  			}
  	}

    public void ShowList()
    {
      if(PlaygroundController.Instance.GetGeorgeIsBadBoy && this.gameObject.tag == "george") 
      {
      }
    }

  	public void ShowResult (List<Sprite> goods, List<int> val, bool first = false)
  	{
        
  		float timeProcess = 0.3f;
  		float delay = 1.5f;

  		int k = 0;
  		int j = 0;
  		int numS = 1;
  		float timeCount = 0;

  		// A first showing with no goods waits 2 s, plays a line, then raises EndResultShow after
  		// the value PlaySound returns.
  		if(first && goods.Count == 0)
  		  {
  			DOVirtual.DelayedCall(2, ()=>{
          DOVirtual.DelayedCall(AudioController.PlaySound("mp_add_16"),()=>{
            EndResultShow();
          }, true);
        }, true);
  		  }
      else if(goods.Count != 0)
      {

  			transform.DOMoveX(posX, 0.5f).OnComplete(()=>
  			 {
  			 	AudioController.Release(true);
  				if(val.Contains(1))
          {
            if(this.gameObject.tag == "george")
              timeCount = AudioController.PlaySound("mp_add_10");
            else
              timeCount = AudioController.PlaySound("mp_add_9");
          }
            
  				else
  				{
  					// When no value is 1, the gap between items shrinks from 1.5 to 0.3 seconds.
  					delay = 0.3f;
  					if(this.gameObject.tag == "george")
              timeCount = AudioController.PlaySound("mp_add_17");
            else
              timeCount = AudioController.PlaySound("mp_add_16");
  				}
  				
  				for (int i = 0; i < goods.Count; i++)
  				{
  					setOb[i].sprite = goods[i];
  					// Each val entry is an index into spritesVal.
  					setVal[i].sprite = spritesVal[val[i]];

  					// Item i starts at delay + (delay + timeProcess) * i. With delay 1.5 and
  					// timeProcess 0.3, items start at 1.5, 3.3 and 5.1 seconds.
  					setVal[i].transform.DOScale(Vector2.one, timeProcess).SetDelay(delay + (delay + timeProcess) * i).OnComplete(()=>
  						{
  						  // j counts finished value tweens, so val is read in completion order.
  						  // numS counts the 1-values met, so each hit plays the next numbered
  						  // sound.
  						  if(val[j] == 1)
  						  {
  						    AudioController.PlaySound("mp_add_1" + numS);
  						    numS++;
  						  }
  						  else
  						  {
  						    AudioController.PlaySound("buublePop");
  						  }
  						  j++;
  						});

  					setOb[i].transform.DOScale(Vector2.one * 2, timeProcess).SetDelay(delay + (delay + timeProcess) * i).OnComplete(()=>{
  						// k counts finished goods tweens. Only the tween that brings it to
  						// goods.Count triggers the ending.
  						k++;
  						if(k >= goods.Count)
  						{
  							if(first)
  							{
  								DOVirtual.DelayedCall(2, ()=>{
                    EndResultShow();
          				}, true);
  							}
  							else
  								DOVirtual.DelayedCall(2, ()=>{
                    PlaygroundController.Instance.MomEndSays();
  							}, true);
  						}
  					});
  				}
  			 });
      }
      else
      {
        if(this.gameObject.tag == "george")
          AudioController.PlaySound("mp_add_17");
      }
  	}
}
