/*
 * Each frame, finds colliders overlapping this object's Collider2D on the layers its own layer
 * collides with. It sums their penetration offsets, shifts the object by that sum and logs the
 * overlapping names.
 */
using UnityEngine;

public class DistanceTest : MonoBehaviour
{
    private Collider2D contactCollider;
    private LayerMask mask = -1;

    private void Start()
    {
        this.contactCollider = this.GetComponent<Collider2D>();
        // Replaces the all-layers default with the collision-matrix row of this object's layer.
        this.mask = Physics2D.GetLayerCollisionMask(this.gameObject.layer);
    }

    private void Update()
    {
        // The Vector2 converts to a Vector3 with z set to 0, so only x and y move.
        Vector3 distance = this.contactDistance();
        this.transform.position += distance;
    }

    private Vector2 contactDistance()
    {
        // Only the first 20 overlaps fit the buffer; any further ones are left out of the sum.
        Collider2D[] colliders = new Collider2D[20];
        int overlapCount = this.contactCollider.OverlapCollider(new ContactFilter2D()
        {
            useLayerMask = true, layerMask = this.mask
        }, colliders);
        Vector2 distance = new Vector2(0.0f, 0.0f);
        string str = string.Empty;
        for (int index = 0; index < overlapCount; ++index)
        {
            Collider2D collider = colliders[index];
            ColliderDistance2D colliderDistance2D = collider.Distance(this.contactCollider);
            if (colliderDistance2D.distance < 0.0)
            {
                Vector2 offset = colliderDistance2D.pointA - colliderDistance2D.pointB;
                Debug.DrawLine(colliderDistance2D.pointA, colliderDistance2D.pointB, Color.green,
                    0.1f);
                distance += offset;
                str = str + "_" + collider.transform.name;
            }
        }

        Debug.Log(str);
        return distance;
    }
}
