using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Управление логикой этой сцены 
/// </summary>
public class MainMenuController : MonoBehaviour
{
	// Начинаем играть
    public void Go()
    {
        // Leaves the menu for the home scene.
        FenveFen.SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.HomeScene);
    }

    void Start()
    {
        // Music starts when the menu scene starts.
        AudioController.PlayMusic("Loop 25 song");
    }

    // Update is called once per frame
    void Update()
    {

    }

}
