using UnityEngine;
using UnityEngine.UI;

public class LikeButton : MonoBehaviour {

	string ios_app_bundle = string.Empty;
	string wp_app_bundle = string.Empty;

	string android_makret_app_url = "market://details?id=";
	string ios_market_app_url = "itms-apps://itunes.apple.com/app/";
	string wp_market_app_url = "ms-windows-store:navigate?appid=";

	public void Action()
	{
		Application.OpenURL(GetAppMarketURL(GetAppBundle()));
	}

	public string GetAppBundle()
	{
		string app_url = string.Empty;
		int platform = GetPlatform();

		switch (platform)
		{
			case 0: //Android
				app_url = Application.bundleIdentifier;
				break;
			case 1: //IOS
				app_url = ios_app_bundle;
				break;
			case 2: //WP
				app_url = wp_app_bundle;
				break;
		}

		return app_url;
	}

	public string GetAppMarketURL(string app_alias)
	{
		string app_url = string.Empty;
		int platform = GetPlatform();

		switch (platform)
		{
			case 0: //Android
				app_url = android_makret_app_url + app_alias;
				break;
			case 1: //IOS
				app_url = ios_market_app_url + app_alias;
				break;
			case (2): //WP
				app_url = wp_market_app_url + app_alias;
				break;
		}

		return app_url;
	}

	int GetPlatform()
	{
		int platform = 0;

#if UNITY_ANDROID
		platform = 0;
#endif

#if UNITY_IPHONE
        platform = 1;
#endif

#if UNITY_WP8
        platform = 2;
#endif

		return platform;
	}
}
