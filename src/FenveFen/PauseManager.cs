using UnityEngine;

namespace FenveFen
{
    /// <summary>
    /// Game pause: Time.timeScale is 0 while paused and 1 otherwise. Lives on its own object,
    /// made on first use and kept across scene loads.
    /// </summary>
    public class PauseManager : MonoBehaviour
    {
        public static System.Action<bool> OnPause;

        private static PauseManager instance;
        private bool paused;

        public static PauseManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("PauseManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<PauseManager>();
                }
                return instance;
            }
        }

        public bool IsPaused()
        {
            return paused;
        }

        /// <summary>
        /// Setting the state it already has does nothing unless force is set, which raises OnPause
        /// again.
        /// </summary>
        public void SetPause(bool pause, bool force = false)
        {
            if (pause == paused && !force)
                return;

            paused = pause;
            Time.timeScale = paused ? 0 : 1;

            if (OnPause != null)
                OnPause(paused);
        }

        public void TogglePause()
        {
            SetPause(!paused);
        }
    }
}
