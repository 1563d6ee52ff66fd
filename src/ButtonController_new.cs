/*
 * Switches scene through SceneLoader when OnButtonPress is wired to a UI event: home goes to
 * MainMenuScene and restart to MainDepartmentScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FenveFen;

public class ButtonController_new : MonoBehaviour
{

    public enum ButtonType
    {
        restart, home
    }

    public ButtonType type;

    #region BUTTONS
    public void OnButtonPress()
    {

        switch (type)
        {
            case ButtonType.home:
                SceneLoader.Instance.SwitchToScene(Scenes.MainMenuScene);
                break;
            case ButtonType.restart:
                SceneLoader.Instance.SwitchToScene(Scenes.MainDepartmentScene);
                break;
        }
    }
    #endregion
}
