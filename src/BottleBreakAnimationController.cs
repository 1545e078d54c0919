/*
 * Shows an image while a shot is held. On release, it plays the bottle-break particle only if more
 * than half a second of real time has passed since the first Update.
 */
using UnityEngine;
using UnityEngine.UI;


public class BottleBreakAnimationController : MonoBehaviour {
    public Image image;
    public BottleBreakAnimation BottleBreakAnimation;
	// Use this for initialization
	void Start () {
		
	}
    float startTime;
	// Update is called once per frame
	void Update () {
        // A zero start time means Update has not run yet, so the first frame records the real time
        // here.
        if (startTime == 0)
        {
            startTime = Time.realtimeSinceStartup;
        }
    }

	public void StartShoot(){
        image.enabled = true;
	}
	public void EndShoot(){
        image.enabled = false;
        var timeDif = Time.realtimeSinceStartup - startTime;
        // The zero check stops a release before the first Update from playing the particle.
        if (startTime != 0 && timeDif > 0.5f)
        {
            BottleBreakAnimation.PlayParticle();
        }
	}
}
