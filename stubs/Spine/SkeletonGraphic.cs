// Stands in for spine-unity's SkeletonGraphic (the UI skeleton component): owns a Skeleton and an
// AnimationState on the same data and advances the state each frame by the engine's time.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        Spine.Skeleton skeleton;
        Spine.AnimationState state;

        public Spine.Skeleton Skeleton
        {
            get
            {
                initialize();
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                initialize();
                return state;
            }
        }

        void initialize()
        {
            if (state == null)
            {
                var data = new SkeletonData();
                skeleton = new Spine.Skeleton(data);
                state = new Spine.AnimationState(data);
            }
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
