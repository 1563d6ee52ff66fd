/*
 * Keeps the pause dialogue in step with PauseManager. On enable it matches the current pause state
 * and subscribes to pause changes and key presses; on disable it unsubscribes and lifts any pause.
 * Escape toggles pause, a blocker click resumes, and the app going to the background pauses.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PausePanel : DialoguePanel
{
    protected override void OnEnable()
    {
        base.OnEnable();
        Show(PauseManager.Instance.IsPaused());

        PauseManager.OnPause += OnPause;
        KeyListener.OnKeyPressed += ProcessKey;
    }

    protected override void OnDisable() {
        base.OnDisable();

        PauseManager.OnPause -= OnPause;
        if (PauseManager.Instance.IsPaused()) {
            PauseManager.Instance.SetPause(false);
        }

        KeyListener.OnKeyPressed -= ProcessKey;
    }

    private void OnPause(bool pause) {
        ShowPannel(pause);
    }

    protected override void OnBlockerClick() {
        PauseManager.Instance.SetPause(false);
    }

    void OnApplicationPause(bool pause) {
        // Only going to the background pauses; returning leaves the pause for the player to lift.
        if (pause) {
            PauseManager.Instance.SetPause(true);
        }
    }

    public void ProcessKey(KeyCode key) {
        if (key == KeyCode.Escape) {
            PauseManager.Instance.TogglePause();
        }
    }
}
