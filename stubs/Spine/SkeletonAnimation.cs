// Stands in for spine-unity's SkeletonAnimation component: owns an AnimationState and advances it
// each frame by the engine's time (unscaled when UseTimeScale is off) times timeScale.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;
        public bool UseTimeScale = true;

        Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new Spine.AnimationState(new SkeletonData());
                }
                return state;
            }
        }

        void Update()
        {
            AnimationState.Update((UseTimeScale ? Time.deltaTime : Time.unscaledDeltaTime) * timeScale);
        }
    }
}
