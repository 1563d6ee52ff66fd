// HomeBackScene as its scene file would hold it.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilders
{
    static void HomeBackScene()
    {
        Camera();
        // Mam, Dad, Hippo and GeorgeInSupermarket are children of Players, so moving Players moves
        // them all. GeorgeInHome stays at the scene root.
        GameObject players = Make("Players", null, -12, -1);
        HomeBackPlayground home = Make("HomeBackPlayground").AddComponent<HomeBackPlayground>();
        home.players = players.transform;
        home.georgInHome = SpineSkeleton(Make("GeorgeInHome", null, 3));
        home.mam = SpineSkeleton(Make("Mam", players.transform, -1));
        home.dad = SpineSkeleton(Make("Dad", players.transform, 1));
        home.hippo = SpineSkeleton(Make("Hippo", players.transform, 0));
        home.georgInSupermarket = SpineSkeleton(Make("GeorgeInSupermarket", players.transform, 2));
        home.packsTr = new List<Transform>();

        // The present hangs under the hippo, so it follows him.
        GameObject box = Make("Present", home.hippo.transform, 0.5f, 0.5f);
        Art(box, "Present", 1, 1);
        Present present = box.AddComponent<Present>();
        present.skeleton = SpineSkeleton(Make("PresentBox", box.transform, 0));
        // The box's skeleton data gets an OpenBox animation, given 1f.
        present.skeleton.skeletonDataAsset.AddAnimation("OpenBox", 1f);
        present.pack = Make("Pack", box.transform);
        Art(present.pack, "Pack", 1, 1, false);
        present.fx = Make("PresentFx", box.transform);
        Art(present.fx, "PresentFx", 2, 2, false);
        // The effect starts inactive.
        present.fx.SetActive(false);
        home.present = present;
    }
}
