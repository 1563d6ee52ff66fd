/*
 * Base for button behaviours: it wires the required Button's click to the virtual OnButtonClick,
 * which subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    [RequireComponent(typeof(Button))]
    public class ButtonClickHandler : MonoBehaviour
    {
        protected Button button;
        protected RectTransform rectTransform;

        public bool center_pivot = true;

        protected virtual void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);

            Animator anim = GetComponent<Animator>();
            // Unscaled time keeps the button's animations running while Time.timeScale is 0.
            if (anim != null)
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;

            // When center_pivot is set, RectTransformUtils.CenterPivot runs once on the button's
            // RectTransform here.
            if (center_pivot)
                RectTransformUtils.CenterPivot(rectTransform);
        }

        protected virtual void OnButtonClick()
        {

        }
    }
}
