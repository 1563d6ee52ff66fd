// MainDepartmentScene as its scene file would hold it.
using UnityEngine;

public static partial class SceneBuilders
{
    static void MainDepartmentScene()
    {
        Camera();
    }
}

public static partial class SceneBuilders
{
    /// <summary>The checkout's objects, built into the same scene (MainDepartmentScene.Checkout.cs).</summary>
    static partial void BuildCheckout(PlaygroundController playground);
}
