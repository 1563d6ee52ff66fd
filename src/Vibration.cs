using FenveFen;
using UnityEngine;

/// <summary>
/// Short vibration feedback, only while GameSettings' vibro switch is on.
/// </summary>
public static class Vibration
{
    /// <summary>
    /// Handheld.Vibrate has one fixed length, so milliseconds is not used.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        if (GameSettings.IsVibroEnabled())
            Handheld.Vibrate();
    }
}
