// Stand-in for the Obtavel push-notification service (can't be had here): no notifications, news only when a test gives some.
using UnityEngine;

public class ObtavelPushService
{
    static ObtavelPushService instance;
    public static ObtavelPushService Instance => instance ??= new ObtavelPushService();

    static bool hasNews;
    public static void GiveNews(bool has) { hasNews = has; }

    public void PSInit(string icon, string title, string text, string trackingId, string extra)
    {
        Debug.Log("push: init");
    }

    public bool PSShowNews(bool show)
    {
        if (hasNews) Debug.Log("push: show news");
        return hasNews;
    }

    public void PSRunAction()
    {
        Debug.Log(hasNews ? "push: run action" : "push: no action");
    }
}
