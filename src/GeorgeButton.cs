/*
 * A selectable character button. The first click while enabled hands itself to the SwitchPersonge
 * controller, blocks further clicks and tells PlaygroundController whether badGeorge was picked.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class GeorgeButton : MonoBehaviour
{
    public SwitchPersonge controller;
    public int numAnimation;
    public SkeletonAnimation george;
    public bool isEnable { get; set; }
    public bool badGeorge;

    public void BtnClick()
    {
        if (isEnable)
        {
            controller.Switch(this);
            isEnable = false;
            PlaygroundController.Instance.SwitchGoerge(badGeorge);
        }
    }

    public void ClickAnimation(SwitchPersonge switchController)
    {
        AudioController.Release(true);

        // Names come from numAnimation: 2 plays "2_click" once, reports the choice when it ends,
        // then loops "2".
        george.state.SetAnimation(0, numAnimation + "_click", false).End += delegate
        {
            switchController.ChoiceIsMade();
        };

        george.state.AddAnimation(0, numAnimation.ToString(), true, 0);

    }

    void Start()
    {
        this.isEnable = true;
    }

    void Update()
    {

    }
}
