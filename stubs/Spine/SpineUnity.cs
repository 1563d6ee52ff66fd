// Stand-in for spine-unity's SkeletonAnimation and SkeletonDataAsset (Spine can't be had here): no rendering, only the animation state advanced each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    // Placeholder skeleton data: animation names with lengths and timed events, set by a scene builder.
    public class SkeletonDataAsset
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public SkeletonDataAsset AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            var a = new Animation(name, duration);
            a.events.AddRange(events);
            animations[name] = a;
            return this;
        }

        public Animation FindAnimation(string name) => name != null && animations.TryGetValue(name, out var a) ? a : null;
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        Spine.AnimationState _state;
        Skeleton _skeleton;

        public Spine.AnimationState state => _state ??= new Spine.AnimationState(n => skeletonDataAsset?.FindAnimation(n));
        public Skeleton skeleton => _skeleton ??= new Skeleton();

        void Update() { state.Update(Time.deltaTime * timeScale); }
    }
}
