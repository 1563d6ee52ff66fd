/*
 * Slides and optionally rotates a panel between hidden and shown positions with DOTween, and in a
 * language list scrolls to the current language on opening. Awake caches the panel's RectTransform
 * and any child ScrollRect; Init, run from Start, collects LangToggle children, resets the rotator
 * and places the panel according to default_hidden. Each ShowMenu call flips sliderShown, kills a
 * running sequence and joins rotation and movement into one sequence whose final callback clears
 * isMoving.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace FenveFen {
    public class SlidingPanel : MonoBehaviour {
        protected bool sliderShown = false;
        protected bool isMoving = false;

        protected RectTransform Slider;
        public RectTransform Rotator;
        private ScrollRect scroller;

        [Tooltip("Set y = 1 to slide up or y = -1 to slide down")]
        public Vector2 slide_direction;
        private Sequence seq;

        public LangToggle[] children;
        public bool default_hidden = true;
        public float sliderDeuration = 0.5f;

        private void Awake()
        {
            Slider = GetComponent<RectTransform>();
            scroller = GetComponentInChildren<ScrollRect>();
        }

        public virtual void Init()
        {
            if (scroller != null)
            {
                children = scroller.content.GetComponentsInChildren<LangToggle>(false);
            }
            else
            {
                Debug.Log("Scroller is null, not lang panel");
            }

            if (Rotator != null) {
                Rotator.localRotation = Quaternion.identity;
            }

            isMoving = false;
            sliderShown = !default_hidden;
            
            // When the panel starts shown, its scene position is left as placed.
            if (Slider != null && default_hidden)
            {
                Slider.localPosition = GetSlidingTarget(sliderShown, Slider);
            }
        }
        
        void Start()
        {
            Init();
        }

        public void ShowMenu()
        {
            // Killing stops the tween where it is, so the new one starts from the current position
            // and the old completion callback does not run.
            if (seq != null && isMoving)
            {
                seq.Kill();
            }           
            
            sliderShown = !sliderShown;

            // Only on opening: finds the toggle whose lang matches the current language and
            // scrolls to its index; no match means no scroll.
            if (sliderShown && scroller != null && children != null && children.Length > 0)
            {
                var lang = Languages.GetLanguage();
                int i = -1;
                for (int j = 0; j < children.Length; j++)
                {
                    if (children[j].lang == lang)
                    {
                        i = j;
                        break;
                    }
                }
                if (i >= 0)
                {
                    StartCoroutine(ScrollToActive(GetScrollPos(i)));
                }
            }
            
            isMoving = true;
            seq = DOTween.Sequence();

            if (Rotator != null) {
                // Shown turns the rotator half a turn; hidden returns it to zero.
                seq.Join(Rotator.DOLocalRotate(sliderShown ? new Vector3(0, 0, 180) : Vector3.zero, sliderDeuration));
            }
            
            if (Slider != null) {
                seq.Join(Slider.DOLocalMove(GetSlidingTarget(sliderShown, Slider), sliderDeuration).SetEase(Ease.OutQuart));
            }
            
            seq.AppendCallback(() => {
                isMoving = false;
            });
        }
        
        /// <summary>
        /// Hidden is local position (0,0); shown offsets by the panel size times slide_direction,
        /// e.g. a 400-high rect with y = -1 goes to (0,-400).
        /// </summary>
        private Vector2 GetSlidingTarget(bool show, RectTransform t) {
            return new Vector2(show ? t.rect.width * slide_direction.x : 0, show ? t.rect.height * slide_direction.y : 0);
        }

        private float GetScrollPos(int active_item)
        {
            float pos;
            if (children.Length <= 1)
            {
                pos = 1f;
            }
            else
            {
                // Spreads indices over 0..1: with 5 children, item 2 gives 2 / 4 = 0.5; a list of
                // one gives 1.
                pos = active_item / (children.Length - 1f);
            }

            return pos;
        }
        
        private System.Collections.IEnumerator
            ScrollToActive(float pos)
        {
            // Waits until the end of the frame before moving the scroll view.
            yield return new WaitForEndOfFrame();
            if (scroller.vertical)
            {
                // A vertical normalized position of 1 is the top, so it is inverted to put item 0
                // at the top.
                scroller.verticalNormalizedPosition = 1 - pos;
            }
            
            if (scroller.horizontal)
            {
                scroller.horizontalNormalizedPosition = pos;
            }
        }

        private void OnMoveComplete()
        {
            isMoving = false;
        }
    }
}
