/*
 * Singleton that shows a rate prompt while a flag stored in PlayerPrefs under "need_ask" as 1 or 0
 * is set. AskRate shows the dialog only while the flag is 1, and RateLater just hides it. RateNow
 * clears the flag for good and opens a store page, while GoToRate opens the page for package_name
 * without clearing the flag.
 */
using UnityEngine;

public class RateMeDialog : MonoBehaviour
{
    public static RateMeDialog Instance;

    public GameObject dialog;
    public string package_name;
    private bool enable;
    private bool need_ask;
    private string ask_key = "need_ask";

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
    void Start()
    {
        Init();
    }

    public void Init()
    {
        enable = false;
        dialog.SetActive(false);
        if (PlayerPrefs.HasKey(ask_key))
        {
            need_ask = (PlayerPrefs.GetInt(ask_key) == 1);
        }
        else
        {
            need_ask = true;
            // The first run stores 1, so later runs read the key instead of falling back to the
            // default.
            PlayerPrefs.SetInt(ask_key, need_ask ? 1 : 0);
        }
    }

    #region Styff...

    public bool IsEnabled()
    {
        return enable;
    }

    public void EnableDialog(bool _enable)
    {
        enable = _enable;
        dialog.SetActive(enable);
    }

    #endregion
	
	#region Event listeners...

    public void AskRate()
    {
        EnableDialog(need_ask);
    }

    public void RateLater()
    {
        EnableDialog(false);
    }

    public void RateNow()
    {
        need_ask = false;
        PlayerPrefs.SetInt(ask_key, need_ask ? 1 : 0);
        Application.OpenURL("market://details?id=com.example.shopgame");
        EnableDialog(false);
    }

    public void GoToRate()
    {
        Application.OpenURL("market://details?id=" + package_name);
        EnableDialog(false);
    }

    #endregion
}
