/*
 * Opens and closes a pause panel with a scale tween. Despite its name, pannel_shown is true while
 * the panel is hidden, and the tween target is read from the flag before it changes. Opening
 * freezes Time.timeScale, DOTween.timeScale and audio only once the tween completes; closing
 * restores the time scales first so the closing tween can advance.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Управление кнопкой паузы в игре
/// </summary>
public class PanelPause : MonoBehaviour
{
    public bool usingTimeScale = false;
    
    public RectTransform pannel;
    public GameObject blocker;

    /// <summary>
    /// Starts true, and OnEnable shrinks the panel to zero without changing this flag, so the first
    /// open scales to 1.
    /// </summary>
    private bool pannel_shown = true;

    public float anim_duration = 0.2f;
    public Ease easing = Ease.InCubic;

	public void OnEnable()
	{
		ShowPannel(false, false);
		CanvasBlocker.OnClick += OnBlockerClick;
	}

	public void OnDisable()
	{
		CanvasBlocker.OnClick -= OnBlockerClick;
	}

	/*
	 * Закрываем панель паузы
	 */
	private void OnBlockerClick()
	{
		ShowPannel(true);
	}

	/*
	 * Отображаем панель паузы
	 */
	private void ShowPannel(bool param, bool use_tween = true)
    {
        if (param)
        {
            // Must come before the tween, because with DOTween.timeScale at 0 the closing tween
            // would never run.
            Time.timeScale = 1;
            DOTween.timeScale = 1;
        }
            
        if (use_tween)
		{
            pannel.DOScale(pannel_shown ? 1 : 0, anim_duration).SetEase(easing).OnComplete(() =>
            {
				
                if (!param)
                {
                    Time.timeScale = 0;
                    DOTween.timeScale = 0;
                }

                pannel_shown = param;
                blocker.SetActive(!pannel_shown);	
				AudioController.Pause(!pannel_shown); // пауза звуков
            });
        }
        else
		{
            // The no-tween path only hides the panel; the time scales, the blocker and the flag
            // stay as they are.
            pannel.localScale = Vector3.zero;
        }
    }

	/*
	 * Открываем панель паузы
	 */
	public void OpenSettingsPannel()
	{
		ShowPannel(!pannel_shown);
	}
}
