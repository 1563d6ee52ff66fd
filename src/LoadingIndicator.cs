/*
 * Fills an Image as a progress bar from the scene loader's progress events, resetting it to empty
 * each time it is enabled. Progress is used directly as fillAmount, so 0.5 fills half.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadingIndicator : MonoBehaviour
{
    private Image indicator;

    void Awake()
    {
        indicator = GetComponent<Image>();
    }

    void UpdateIndicator(float progress)
    {
        if (indicator != null)
        {
            indicator.fillAmount = progress;
        }
    }

    void OnEnable()
    {
        UpdateIndicator(0);
        FenveFen.SceneLoader.OnLoadProgressChange += UpdateIndicator;
    }

    void OnDisable()
    {
        FenveFen.SceneLoader.OnLoadProgressChange -= UpdateIndicator;
    }
}
