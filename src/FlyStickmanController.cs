/*
 * Stands in for a passenger stickman during flight: applyFlight hides the passenger and shows this
 * flying copy with the passenger's health, type, facing and position. An arrow hit, the copy's
 * death or stopFlight ends the flight, showing the passenger again and hiding this object.
 * stickmanPassenger stays null until applyFlight first runs, and passengerDie and stopFlight check
 * for that. On an arrow hit, a briefly enabled collider measures overlap at the arrow, and both
 * stickmen are placed at the arrow shifted by the summed offsets.
 */
using UnityEngine;

public class FlyStickmanController : MonoBehaviour
{
    private StickmanUpdater stickmanUpdater;
    private StickmanUpdater stickmanPassenger;
    private Transform passenger;
    private Collider2D contactCollider;
    private LayerMask mask = -1;

    private void Awake()
    {
        this.stickmanUpdater = this.GetComponentInChildren<StickmanUpdater>(true);
        this.stickmanUpdater.onArrowHit.AddListener(this.onArrowHit);
        // The collider stays disabled except inside contactDistance, so it takes no part in
        // physics while flying.
        this.contactCollider = this.stickmanUpdater.transform.Find("Collider").GetComponent<Collider2D>();
        this.contactCollider.enabled = false;
        // Overlaps are tested against the layers the PhysicsWorld layer collides with, not against
        // this object's own layer.
        this.mask = Physics2D.GetLayerCollisionMask(LayerMask.NameToLayer("PhysicsWorld"));
        this.stickmanUpdater.onDie.AddListener(this.passengerDie);
    }

    private void Start()
    {
        // Hidden at startup; applyFlight activates it.
        this.gameObject.SetActive(false);
    }

    public void applyFlight(Transform passenger)
    {
        passenger.gameObject.SetActive(false);
        this.passenger = passenger;
        HealthController flyerHealth =
            this.stickmanUpdater.GetComponentInChildren<HealthController>();
        HealthController passengerHealth = passenger.GetComponentInChildren<HealthController>();
        // Health is copied only when the passenger has a HealthController; otherwise the flyer
        // keeps its own values.
        if (passengerHealth != null)
        {
            flyerHealth.maximumHealth = passengerHealth.maximumHealth;
            flyerHealth.currentHealth = passengerHealth.currentHealth;
            flyerHealth.updateUI();
        }

        this.stickmanPassenger = passenger.GetComponentInChildren<StickmanUpdater>(true);
        this.stickmanUpdater.updateType(this.stickmanPassenger.normalType);
        this.stickmanUpdater.setWatchRight(this.stickmanPassenger.watchRight);
        this.stickmanUpdater.transform.position = this.stickmanPassenger.transform.position;
        this.gameObject.SetActive(true);
    }

    private void passengerDie()
    {
        if (this.stickmanPassenger == null)
        {
            return;
        }

        // The passenger is shown again before its stickman's die is called.
        this.passenger.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
        if (this.stickmanPassenger.stickman == null)
            return;
        this.stickmanPassenger.stickman.die();
    }

    public void onArrowHit(float damage, ArrowController arrow, Collision2D coll)
    {
        // The flyer is moved to the arrow first, so contactDistance measures overlap at that spot.
        this.stickmanUpdater.transform.position = arrow.transform.position;
        Vector3 distance = this.contactDistance();
        this.stickmanUpdater.transform.position = arrow.transform.position + distance;
        this.stickmanPassenger.transform.position = arrow.transform.position + distance;
        StickmanMover mover = this.passenger.GetComponentInChildren<StickmanMover>(true);
        if (mover != null)
        {
            mover.resetPosition();
        }

        this.stickmanPassenger.setWatchRight(this.stickmanUpdater.watchRight);
        this.passenger.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
        Object.Destroy(arrow.gameObject);
    }

    public void stopFlight()
    {
        if (this.stickmanPassenger != null)
        {
            this.stickmanPassenger.setWatchRight(this.stickmanUpdater.watchRight);
            this.passenger.gameObject.SetActive(true);
        }

        this.gameObject.SetActive(false);
    }

    private Vector2 contactDistance()
    {
        this.contactCollider.enabled = true;
        Collider2D[] colliders = new Collider2D[20];
        int overlapCount = this.contactCollider.OverlapCollider(new ContactFilter2D()
        {
            useLayerMask = true, layerMask = this.mask
        }, colliders);
        Vector2 distance = new Vector2(0.0f, 0.0f);
        for (int index = 0; index < overlapCount; ++index)
        {
            Collider2D collider = colliders[index];
            ColliderDistance2D colliderDistance2D = collider.Distance(this.contactCollider);
            // Only overlapping pairs (negative distance) add an offset; for example, offsets of
            // (0.1, 0) and (0, 0.2) sum to (0.1, 0.2).
            if (colliderDistance2D.distance < 0.0)
            {
                Vector2 offset = colliderDistance2D.pointA - colliderDistance2D.pointB;
                distance += offset;
            }
        }

        this.contactCollider.enabled = false;
        return distance;
    }
}
