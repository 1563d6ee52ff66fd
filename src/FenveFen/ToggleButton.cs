/*
 * Base for toggle controls. Awake caches the RectTransform, Toggle and optional ButtonClickSound,
 * routes value changes to the overridable OnValueChanged, switches any Animator to unscaled time
 * and can recenter the pivot. SetToggle changes the toggle from code with the click sound
 * component disabled for the change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    public class ToggleButton : MonoBehaviour
    {
        protected ButtonClickSound clicker;
        protected Toggle toggle;
        protected RectTransform rectTransform;
        public bool center_pivot = true;
        protected virtual void Awake()
        {
            rectTransform = this.GetComponent<RectTransform>();
            toggle = this.GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnValueChanged);
            clicker = this.GetComponent<ButtonClickSound>();
            Animator anim = GetComponent<Animator>();
            if (anim != null)
            {
                // Unscaled time keeps the animation running while Time.timeScale is zero.
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            }

            if (center_pivot)
            {
                rectTransform.CenterPivot();
            }
        }

        protected virtual void OnValueChanged(bool val)
        {
        }

        protected void SetToggle(bool param)
        {
            EnableClicker(false);
            // Setting isOn still raises onValueChanged, so OnValueChanged runs for changes made
            // from code too.
            toggle.isOn = param;
            EnableClicker(true);
        }

        void EnableClicker(bool param) {
            if (clicker != null)
            {
                clicker.enabled = param;
            }
        }



    }
}
