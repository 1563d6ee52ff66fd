// Stand-in for the Google Analytics plugin (can't be had here): sends nothing, only logs each event.
using UnityEngine;

public class GoogleAnalytics
{
    static GoogleAnalytics instance;
    public static GoogleAnalytics Instance => instance ??= new GoogleAnalytics();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("analytics: " + eventCategory + " " + eventAction);
    }
}
