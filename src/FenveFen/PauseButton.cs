/*
 * On click, asks PauseManager to pause or resume according to the pause field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FenveFen
{
    public class PauseButton : ButtonClickHandler
    {
        public bool pause;

        override protected void OnButtonClick()
        {
            PauseManager.Instance.SetPause(pause, true);
        }
    }
}
