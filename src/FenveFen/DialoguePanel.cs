/*
 * Shows and hides a dialog panel with a scale tween and a companion blocker object, closing it
 * when the CanvasBlocker is clicked. ShowPannel is the single entry point: it records
 * pannel_shown, animates, and adds or removes the panel in ExternalLinksManager when
 * contains_external_links is set. Enabling starts hidden without a tween, and disabling while
 * shown drops the link. Subclasses can change the animation by overriding TweenAnimation and
 * NoTweenAction.
 */
using DG.Tweening;
using UnityEngine;

namespace FenveFen
{
    public class DialoguePanel : MonoBehaviour, IExternalLink, IExternalLinkBuilder, IExternalLinkView
    {
        public bool contains_external_links = false;
        public RectTransform pannel;
        public GameObject blocker;
        /// <summary>
        /// Target state of the latest ShowPannel call, read by the hide tween's completion and by
        /// OnDisable.
        /// </summary>
        protected bool pannel_shown;

        public float anim_duration = 0.2f;
        public Ease easing = Ease.InCubic;

        protected virtual void OnEnable()
        {
            // Hides immediately, so a freshly enabled panel never starts visible or mid-tween.
            ShowPannel(false, false);
            CanvasBlocker.OnClick += OnBlockerClick;
        }

        protected virtual void OnDisable()
        {
            CanvasBlocker.OnClick -= OnBlockerClick;

            if (pannel_shown)
                DestroyLink();
        }

        protected virtual void OnBlockerClick()
        {
            ShowPannel(false);
        }

        protected virtual void ShowPannel(bool param, bool use_tween = true)
        {
            pannel_shown = param;
            AnimatePanel(param, use_tween);

            if (pannel_shown)
                CreateLink();
            else
                DestroyLink();
        }

        /// <summary>
        /// Objects are activated before the show tween and deactivated only after the hide tween
        /// completes, so the scale animation stays visible; not if the panel was shown again meanwhile.
        /// </summary>
        protected virtual void AnimatePanel(bool show, bool use_tween)
        {
            if (use_tween)
            {
                if (show)
                {
                    ActivatePanelObjects(show);
                }

                TweenParams tp = new TweenParams().SetEase(easing)
                    .SetUpdate(true).OnComplete(delegate
                    {
                        if (!show && !pannel_shown)
                        {
                            ActivatePanelObjects(show);
                        }
                    });

                TweenAnimation(show, tp);
            }
            else
            {
                NoTweenAction(show);
                ActivatePanelObjects(show);
            }
        }

        protected virtual Tweener TweenAnimation(bool show, TweenParams tParams)
        {
            // Scales from the current size toward 1 on show or 0 on hide over anim_duration
            // seconds, 0.2 by default.
            return pannel.DOScale(show ? 1 : 0, anim_duration).SetAs(tParams);
        }

        protected virtual void NoTweenAction(bool show)
        {
            pannel.localScale = show ? Vector3.one : Vector3.zero;
        }

        protected virtual void ActivatePanelObjects(bool param)
        {
            pannel.gameObject.SetActive(param);
            blocker.SetActive(param);
        }

        #region LINK
        public bool IsStatic
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// From the link interface only a hide request acts, closing at once without a tween;
        /// Show(true) does nothing.
        /// </summary>
        public void Show(bool param)
        {
            if (!param)
                ShowPannel(false, false);
        }

        /// <summary>
        /// CreateLink and DestroyLink do nothing unless contains_external_links is set.
        /// </summary>
        public void CreateLink()
        {
            if (contains_external_links)
                ExternalLinksManager.Instance.AddLink(this);
        }

        public void DestroyLink()
        {
            if (contains_external_links)
                ExternalLinksManager.Instance.DeleteLink(this);
        }
        #endregion
    }
}
