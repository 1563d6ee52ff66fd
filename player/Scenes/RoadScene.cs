// RoadScene as its scene file would hold it.
using UnityEngine;

public static partial class SceneBuilders
{
    static void RoadScene()
    {
        Camera();
    }
}
