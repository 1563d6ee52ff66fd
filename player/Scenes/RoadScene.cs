// RoadScene as its scene file would hold it.
using Spine.Unity;
using UnityEngine;

public static partial class SceneBuilders
{
    static void RoadScene()
    {
        Camera();
        SpriteRenderer background = Art(Make("Background"), "RoadHome", 18, 10, false);
        Transform family = Make("Animations").transform;
        GameObject car = Make("Car", family);
        Art(car, "Car", 4, 2, false);
        SkeletonAnimation carAnimation = SpineSkeleton(car);
        carAnimation.skeletonDataAsset
            .AddAnimation("Journey1Car", 5f, ("Journey1End", 5f))
            .AddAnimation("Journey2Car", 5f, ("Journey2End", 5f));
        GameObject packages = Make("Packages", car.transform, 1, 0.5f);
        Art(packages, "Packages", 1, 1, false);

        RoadController road = Make("RoadController").AddComponent<RoadController>();
        road.carAnimation = carAnimation;
        road.animations = new[] { SpineSkeleton(Make("Mam", family)), SpineSkeleton(Make("Dad", family)), SpineSkeleton(Make("Hippo", family)), SpineSkeleton(Make("George", family)) };
        road.background = background;
        road.sprites = new[] { background.sprite, Sprite.Placeholder("RoadMarket", 18, 10) };
        road.animationsTr = family;
        road.packages = packages;
    }
}
