using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Пример выбора, если у нас несколько типов игры
/// </summary>
public class PlayButton : MonoBehaviour
{
    public EnumsOfGame.GameMode gameMode;

    public void PressButton()
    {
        // The stored mode is read by PayingCashTutorial when it is enabled.
        BufferManager.SetVar(BufferManager.Vars.GameMode, gameMode);
    }
}
