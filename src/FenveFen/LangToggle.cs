/*
 * Toggle that selects one language: switching it on calls Languages.SetLanguage, and it starts on
 * when its language is current. A toggle whose language is missing from Languages.languages
 * deactivates in Awake and skips the base setup.
 */
using UnityEngine;

namespace FenveFen
{
    public class LangToggle : ToggleButton
    {
        public Languages.Language lang;

        bool initialized = false;

        protected override void OnValueChanged(bool param)
        {
            if (initialized)
            {
                if (param)
                {
                    SetLanguage();
                }
            }
        }

        protected override void Awake()
        {
            if(!Languages.languages.ContainsKey(lang))
                this.gameObject.SetActive(false);
            else
                base.Awake();
        }

        void SetLanguage()
        {
            Languages.SetLanguage(lang);
        }

        void Start()
        {
            if (Languages.GetLanguage() == lang)
                SetToggle(true);

            // Set only after the initial SetToggle, so OnValueChanged ignores that call and the
            // language is not set again.
            initialized = true;
        }

    }
}
