using UnityEngine;

/// <summary>
/// Ads switch. Ads are on unless the ad-removal product is recorded as purchased; BillingManager
/// turns them off and on as that changes. Banner size and position come from AdsInterop.
/// </summary>
public class ManagerGoogle : MonoBehaviour
{
    public static System.Action<bool> OnAdsEnabled;

    private bool admobEnabled;

    private static ManagerGoogle instance;
    public static ManagerGoogle Instance
    {
        get
        {
            // Uses the one in the scene or creates one, kept across scene loads.
            if (instance == null)
            {
                ManagerGoogle mg = FindObjectOfType<ManagerGoogle>();
                if (mg == null)
                {
                    GameObject go = new GameObject("ManagerGoogle");
                    mg = go.AddComponent<ManagerGoogle>();
                }
                instance = mg;
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    void Awake()
    {
        admobEnabled = !BillingManager.IsProductPurchased(BillingManager.Products.SKU_ADMOB);
    }

    public bool IsAdmobEnabled()
    {
        return admobEnabled;
    }

    public void EnableAdmob()
    {
        SetAdmob(true);
    }

    public void DisableAdmob()
    {
        SetAdmob(false);
    }

    /// <summary>
    /// OnAdsEnabled is raised only when the state changes.
    /// </summary>
    private void SetAdmob(bool param)
    {
        if (admobEnabled == param)
            return;

        admobEnabled = param;
        if (OnAdsEnabled != null)
            OnAdsEnabled(admobEnabled);
    }

    /// <summary>
    /// No banner is shown while ads are off, so its size is zero then.
    /// </summary>
    public Vector2 GetBannerSizeInPX()
    {
        return admobEnabled ? AdsInterop.GetBannerSizeInPX() : Vector2.zero;
    }

    public AdsInterop.AdPosition GetAdPos()
    {
        return AdsInterop.GetBannerPosition();
    }
}
