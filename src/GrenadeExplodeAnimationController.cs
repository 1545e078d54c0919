/*
 * Shows an image while a shot is held. On release, it plays the explosion particle only if more
 * than half a second of real time has passed since the first Update.
 */
using UnityEngine;
using UnityEngine.UI;


public class GrenadeExplodeAnimationController : MonoBehaviour {
    public Image image;
    public ExplodeBehavior BottleBreakAnimation;
	// Use this for initialization
	void Start () {
		
	}
    float startTime;
	// Update is called once per frame
	void Update () {
        // Zero marks an unset start time, so the first Update records it.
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
        // A release before any Update, or within 0.5 s of the first one, plays no particle.
        if (startTime != 0 && timeDif > 0.5f)
        {
            BottleBreakAnimation.PlayParticle();
        }
	}
}
