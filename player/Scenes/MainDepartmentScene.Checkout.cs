// MainDepartmentScene's checkout as its scene file would hold it.
using UnityEngine;

public static partial class SceneBuilders
{
    static partial void BuildCheckout(PlaygroundController playground)
    {
    }
}
