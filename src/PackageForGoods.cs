/*
 * Lets a package be tapped into the trolley. A tap counts only on this object while the register
 * is in GetPackes; the package then swaps its sprite, flies just above the trolley, drops onto it
 * and becomes its child. It then asks the register whether that was the last package; if so, and
 * SetPresent returns false, the scene goes home.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

/*
 * Управление упаковкой (Напирмер, сложенная упаковка над кассой)
 */
public class PackageForGoods : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite spriteNew;	
    // Start is called before the first frame update

    void Start()
    {
        
    }
    public void OnEnable()
    {
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
    }

    private void EasyTouch_On_TouchDown(Gesture gesture)
    {
        // Taps on other objects or in other states are ignored and keep the subscription.
        if (gesture.pickedObject != null)
        {
            if (gesture.pickedObject == gameObject && PlaygroundController.Instance.CashRegister.GetState == CashRegisterController.GameStates.GetPackes)
            {

                PlaygroundController.Instance.Tutorial.GetTapPackage().Stop();
                // Unsubscribes on the first accepted tap, so each package is thrown only once.
                EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
                Transform tmp = PlaygroundController.Instance.Trolley.transform;
                spriteRenderer.sprite = spriteNew;
                spriteRenderer.sortingOrder = 20;
                transform.DORotate(Vector3.zero + Vector3.forward * Random.Range(-5f, 5f), 0.1f);
                AudioController.PlaySound("Throw");
                // Lands a random 0 to 1 units to the right and 2 above the trolley, then falls to
                // the trolley's height.
                transform.DOMove(tmp.position + new Vector3(Random.Range(0f, 1f), 2, 0), 0.2f).OnComplete(() => {
                    AudioController.PlaySound("GoodHitsTheTrolley");
                    transform.DOMoveY(tmp.position.y, 0.3f).OnComplete(() => {
                        transform.parent = tmp;
                        if (PlaygroundController.Instance.CashRegister.CheckEndPackage())//если упаковались
                        {
                            if (!PlaygroundController.Instance.SetPresent())//если бонуса не было
                            {
                                PlaygroundController.Instance.GoHome();
                            }
                        }                
                    });
                });                
            }
        }
    }

    public void OnDisable()
    {
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
    }
}
