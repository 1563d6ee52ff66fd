/*
 * On click, flips the shared pause state through PauseManager, whatever it currently is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FenveFen
{
    public class PauseToggleButton : ButtonClickHandler
    {
        override protected void OnButtonClick()
        {
            PauseManager.Instance.TogglePause();
        }
    }
}
