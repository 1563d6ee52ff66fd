/*
 * Base component for UI that must react to the ad banner. On enable, and whenever ads are toggled
 * or the banner is shown, hidden or refreshed, it reads the banner's pixel size and position from
 * ManagerGoogle. It passes them to the overridable BannerUpdated. Events are subscribed in
 * OnEnable and removed in OnDisable, so subclasses overriding these must call the base versions.
 * The position becomes a normalized anchor: 0 is left or bottom, 1 is right or top, 0.5 is the
 * centre.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace FenveFen
{
public class BannerListener : MonoBehaviour
{
	protected virtual void BannerUpdated(Vector2 sz, Vector2 anchor)
	{
	}

	/// <summary>
	/// The context menu entry allows recomputing the layout from the inspector.
	/// </summary>
	[ContextMenu ("UpdateBanner")]
	protected void UpdateBannerPanel()
	{
		if (null != ManagerGoogle.Instance) {
			BannerUpdated (ManagerGoogle.Instance.GetBannerSizeInPX (), GetAnchor (ManagerGoogle.Instance.GetAdPos ()));
		}
	}

	private void OnAdsEnabledChanged(bool param)
	{
		UpdateBannerPanel ();
	}

	private void OnBannerShown(bool param)
	{
		UpdateBannerPanel ();
	}

	private void OnBannerRefreshed(AdsInterop.AdPosition pos, AdsInterop.AdSize size)
	{
		UpdateBannerPanel ();
	}

	protected virtual void OnEnable()
	{
		// An initial refresh matches the current banner state before any event arrives.
		UpdateBannerPanel ();

        ManagerGoogle.OnAdsEnabled += OnAdsEnabledChanged;
        AdsInterop.OnHideBannerAd += UpdateBannerPanel;
        AdsInterop.OnShowBannerAd += OnBannerShown;
        AdsInterop.OnRefreshBannerAd += OnBannerRefreshed;
	}

	protected virtual void OnDisable()
	{
        ManagerGoogle.OnAdsEnabled -= OnAdsEnabledChanged;
        AdsInterop.OnHideBannerAd -= UpdateBannerPanel;
        AdsInterop.OnShowBannerAd -= OnBannerShown;
        AdsInterop.OnRefreshBannerAd -= OnBannerRefreshed;
	}

	/// <summary>
	/// Positions not listed keep the (0,0) bottom-left default.
	/// </summary>
	private Vector2 GetAnchor(AdsInterop.AdPosition ad_position)
	{
		Vector2 anchor = Vector2.zero;
		switch (ad_position) {
		case AdsInterop.AdPosition.Bottom_Centered:
			anchor.y = 0;
			anchor.x = 0.5f;
			break;
		case AdsInterop.AdPosition.Top_Centered:
			anchor.y = 1;
			anchor.x = 0.5f;
			break;
		case AdsInterop.AdPosition.Bottom_Left:
			anchor.y = 0;
			anchor.x = 0;
			break;
		case AdsInterop.AdPosition.Bottom_Right:
			anchor.y = 0;
			anchor.x = 1;
			break;
		case AdsInterop.AdPosition.Top_Left:
			anchor.y = 1;
			anchor.x = 0;
			break;
		case AdsInterop.AdPosition.Top_Right:
			anchor.y = 1;
			anchor.x = 1;
			break;
		case AdsInterop.AdPosition.Middle_Centered:
			anchor.y = 0.5f;
			anchor.x = 0.5f;
			break;
		case AdsInterop.AdPosition.Middle_Left:
			anchor.y = 0.5f;
			anchor.x = 0;
			break;
		case AdsInterop.AdPosition.Middle_Right:
			anchor.y = 0.5f;
			anchor.x = 1;
			break;
		}

		return anchor;
	}
}

}
