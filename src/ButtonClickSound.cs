/*
 * Gives a Button, or failing that a Toggle, a click sound and a 10 vibration on each press or
 * value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour
{
    string ClickSound = "Button - Click";
    /// <summary>
    /// Hides the inherited Behaviour.enabled, so setting it false silences the feedback without
    /// disabling the component.
    /// </summary>
    [HideInInspector]
    public bool enabled = true;

    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button)
        {
            button.onClick.AddListener(PlayOnCLick);
        }
        else
        {
            Toggle toggle = GetComponent<Toggle>();
            if (toggle)
            {
                // Fires for both switching on and switching off.
                toggle.onValueChanged.AddListener((bool param) =>
                {
                    PlayOnCLick();
                });
            }
        }
    }


    void PlayOnCLick()
    {
        if (enabled)
        {
            AudioController.PlaySound(ClickSound);
            Vibration.Vibrate(10);
        }
    }
}
