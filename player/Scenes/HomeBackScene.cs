// HomeBackScene as its scene file would hold it.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public static partial class SceneBuilders
{
    static void HomeBackScene()
    {
        Camera();
        GameObject players = Make("Players", null, -12, -1);
        HomeBackPlayground home = Make("HomeBackPlayground").AddComponent<HomeBackPlayground>();
        home.players = players.transform;
        home.georgInHome = HomeBackSkeleton("GeorgeInHome", null, 3);
        home.mam = HomeBackSkeleton("Mam", players.transform, -1);
        home.dad = HomeBackSkeleton("Dad", players.transform, 1);
        home.hippo = HomeBackSkeleton("Hippo", players.transform, 0);
        home.georgInSupermarket = HomeBackSkeleton("GeorgeInSupermarket", players.transform, 2);
        home.packsTr = new List<Transform>();

        GameObject box = Make("Present", home.hippo.transform, 0.5f, 0.5f);
        Art(box, "Present", 1, 1);
        Present present = box.AddComponent<Present>();
        present.skeleton = HomeBackSkeleton("PresentBox", box.transform, 0);
        present.skeleton.skeletonDataAsset.AddAnimation("OpenBox", 1f);
        present.pack = Make("Pack", box.transform);
        Art(present.pack, "Pack", 1, 1, false);
        present.fx = Make("PresentFx", box.transform);
        Art(present.fx, "PresentFx", 2, 2, false);
        present.fx.SetActive(false);
        home.present = present;
    }

    static SkeletonAnimation HomeBackSkeleton(string name, Transform parent, float x)
    {
        SkeletonAnimation sa = Make(name, parent, x).AddComponent<SkeletonAnimation>();
        sa.skeletonDataAsset = new SkeletonDataAsset();
        return sa;
    }
}
