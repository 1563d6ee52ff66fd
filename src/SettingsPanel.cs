/*
 * A dialogue panel that broadcasts its visibility: each ShowPannel call, tweened or not, goes to
 * the base and then raises OnSettingsShown with the new state. OpenSettingsPannel flips the
 * inherited pannel_shown flag.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingsPanel : DialoguePanel {
    public delegate void Callback(bool is_shown);
    public static event Callback OnSettingsShown;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable() {
        base.OnDisable();
    }

    protected override void ShowPannel(bool param, bool use_tween = true) {
        base.ShowPannel(param, use_tween);

        // Raised after the base call, on every call, even when the state stays the same.
        if (OnSettingsShown != null)
        {
            OnSettingsShown(param);
        }
    }

    protected override void ActivatePanelObjects(bool param)
    {
        base.ActivatePanelObjects(param);
    }

    public void OpenSettingsPannel() {
        ShowPannel(!pannel_shown);
    }
}
