/*
 * Plays the start-screen logo on a SkeletonGraphic. StartKey is set on track 0, and LoopKey is
 * queued on the same track to follow it.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class StartScreenLogoAnimationController : MonoBehaviour {
    public string StartKey;
    public string LoopKey;

    public SkeletonGraphic anim;
    // Use this for initialization
    void Start ()
	{
	    var track = this.anim.AnimationState.SetAnimation(0, StartKey, true);
	    // A delay of 0 makes LoopKey take over when StartKey reaches the end of its duration, even
	    // though StartKey is set to loop.
	    var trackEntry = this.anim.AnimationState.AddAnimation(0, LoopKey, true, 0);
	}
}
