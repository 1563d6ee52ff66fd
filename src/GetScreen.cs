using UnityEngine;

/// <summary>
/// Screen edges in world units, seen through the main camera.
/// </summary>
public static class GetScreen
{
    /// <summary>
    /// World x of the screen's right edge.
    /// </summary>
    public static float right
    {
        get { return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x; }
    }
}
