using UnityEngine;

/// <summary>
/// Compatibility script for Push noification Assets Canvas
/// </summary>
public class PN_CanvasCompatibility : MonoBehaviour {
#region Class METHODS - MonoBehaviour
    public FenveFen.Scenes menu_scene = FenveFen.Scenes.MainMenuScene;

    void OnEnable()
    {

    }
#endregion

#region BUTTON EVENTS
    /// <summary>
    /// News Button response
    /// </summary>
    public void NewsBtn()
    {
        // Switches to the push scene only when PSShowNews reports true; a false result leaves the
        // current scene in place.
        if (ObtavelPushService.Instance.PSShowNews(true))
        {
            FenveFen.SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.Push);
        }
	}

    /// <summary>
    /// Action button response
    /// </summary>
    public void ActionBtn()
    {
        Debug.Log("ActionBtn");
        ObtavelPushService.Instance.PSRunAction();
    }
	
	/// <summary>
	/// Menu button response
	/// </summary>
	public void MenuButton()
	{
        // Goes to whatever menu_scene is set to, which defaults to MainMenuScene.
        FenveFen.SceneLoader.Instance.SwitchToScene(menu_scene);
	}
#endregion
}
