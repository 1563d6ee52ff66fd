/*
 * Binds a toggle to the music, sound or vibration setting in GameSettings with inverted meaning:
 * the toggle is on when the setting is off. It reads the setting on each enable and writes back
 * only on user changes.
 */
using UnityEngine;

namespace FenveFen
{
    public class AudioToggle : ToggleButton 
    {
        public Toggles ToggleType;
        private bool active;

        protected override void Awake()
        {
            base.Awake();

            // A Music toggle deactivates its own GameObject as soon as it wakes.
            if (ToggleType == Toggles.Music)
                this.gameObject.SetActive(false);
        }
        void OnEnable()
        {
            SetValues();
        }

        void SetValues()
        {
            // active stays false while the stored value is pushed into the toggle, so
            // OnValueChanged ignores that change instead of writing it back. For example, sounds
            // enabled gives SetToggle(false).
            active = false;
            bool param = false;
            switch (ToggleType)
            {
                case Toggles.Music:
                    param = !GameSettings.IsMusicEnabled();
                    break;
                case Toggles.Sounds:
                    param = !GameSettings.IsSoundsEnabled();
                    break;
                case Toggles.Vibro:
                    param = !GameSettings.IsVibroEnabled();
                    break;
            }
            SetToggle(param);

            active = true;
        }

        protected override void OnValueChanged(bool param)
        {
            // Only user changes arrive with active true. Switching the Sounds toggle on passes
            // true, which calls EnableSounds(false).
            if (active)
            {
                switch (ToggleType)
                {
                    case Toggles.Music:
                        GameSettings.EnableMusic(!param);
                        break;
                    case Toggles.Sounds:
                        GameSettings.EnableSounds(!param);
                        break;
                    case Toggles.Vibro:
                        GameSettings.EnableVibro(!param);
                        break;
                }
            }
        }

        public enum Toggles
        {
            Music,
            Sounds,
            Vibro
        }
    }
}
