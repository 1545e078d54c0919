// Stands in for Spine's runtime Skeleton, SkeletonData and Animation (spine-csharp), with the
// lowercase `data` and `duration` that the game reads.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public readonly SkeletonData data;

        internal Skeleton(SkeletonData data)
        {
            this.data = data;
        }
    }

    public class SkeletonData
    {
        // No skeleton file is loaded here: every animation a caller names exists, lasting 1 s
        // unless its duration is set.
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string animationName)
        {
            Animation animation;
            if (!animations.TryGetValue(animationName, out animation))
            {
                animation = new Animation(animationName, 1f);
                animations.Add(animationName, animation);
            }
            return animation;
        }
    }

    public class Animation
    {
        public string Name { get; }
        public float duration;

        internal Animation(string name, float duration)
        {
            Name = name;
            this.duration = duration;
        }
    }
}
