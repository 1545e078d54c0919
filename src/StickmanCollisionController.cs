/*
 * Turns strong 2D collisions into blood effects. A damage score is built from collision speed, a
 * mass ratio and the other object's sharpness. Hits below minimumDamage spawn nothing, and
 * stronger hits spawn a Blood prefab whose emission scales with strength.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickmanCollisionController : MonoBehaviour {

    public float minimumDamage = 200;
    public float maximumDamage = 800;
    public float maximumRateOverTime = 2;
    public float duration = 0.5f;
    
    private RectTransform blood;

	// Use this for initialization
	void Awake () {
        blood = Resources.Load("Blood", typeof(RectTransform)) as RectTransform;
	}
    
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// A missing rigidbody or ColliderShapness counts as 1. If this object is lighter than the
    /// other one, mapRate is 2 - own/other, for example own 1 and other 2 gives 1.5. Otherwise it
    /// is other/own, for example own 2 and other 1 gives 0.5.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        var shapness = collision.gameObject.GetComponent<ColliderShapness>();
        float sharpnessOfThis = (shapness == null) ? 1 : shapness.sharpness;
        float thisMass = (collision.collider.attachedRigidbody == null) ? 1 : collision.collider.attachedRigidbody.mass;
        float bodyMass = (collision.contacts[0].otherCollider.attachedRigidbody == null) ? 1 : collision.contacts[0].otherCollider.attachedRigidbody.mass;
        float mapRate = bodyMass < thisMass ? 2 - (bodyMass / thisMass) : thisMass / bodyMass;

        float damage = UniGOFunc.collisionVelocity(collision).magnitude * mapRate * sharpnessOfThis;

        if (damage < minimumDamage)
        {
            return;
        }

        // Example: damage 500 with limits 200..800 gives 0.5, so the rate scale is 1.5 when
        // maximumRateOverTime is 2.
        float percentage = Mathf.Min((damage - minimumDamage) / (maximumDamage - minimumDamage), 1);

        Vector2 contactPoint = collision.contacts[0].point;
        Vector2 normalVector = -collision.contacts[0].normal;
        float angle_before_collision = UniversalFunc.vector2ToAngle(-UniGOFunc.collisionVelocity(collision));
        float angle_after_collision = UniversalFunc.vector2ToAngle(normalVector);

        RectTransform bloodObject = Object.Instantiate(blood, UniGOFunc.getParent(transform, typeof(Canvas)), false);
        bloodObject.position = contactPoint;
        bloodObject.rotation = Quaternion.identity;
        BloodController bloodController = bloodObject.GetComponent<BloodController>();
        // Blood points halfway between the reversed impact velocity and the reversed contact
        // normal.
        bloodController.angle = Mathf.LerpAngle(angle_before_collision, angle_after_collision, 0.5f);
        bloodController.duration = duration;
        bloodController.rateOverTimeScale = Mathf.Lerp(1, maximumRateOverTime, percentage);
    }
}
