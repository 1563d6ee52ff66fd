using DG.Tweening;
using UnityEngine;

public partial class QuitMenu
{
    /// <summary>
    /// Shows the menu when hidden and hides it when shown. Presses while the panel moves are
    /// ignored. The tweens run on unscaled time so the menu also works during a pause.
    /// </summary>
    public void ShowMenu()
    {
        if (isMoving)
            return;

        isMoving = true;
        menuShown = !menuShown;

        // The backdrop object comes up before the show animation; OnMoveComplete turns it off
        // after a hide.
        if (menuShown)
            BackObject.SetActive(true);
        PanelRaycaster.enabled = menuShown;

        seq = DOTween.Sequence();
        seq.Join(BackPanel.DOFade(menuShown ? TargetAlpha : 0, AnimationDuration));
        seq.Join(QuitMenuPanel.DOLocalMove(menuShown ? Vector2.zero : MenuShift, AnimationDuration));
        seq.SetUpdate(true);
        seq.OnComplete(OnMoveComplete);
    }
}
