// Stands in for Unity's contact callbacks: the host's `hit` command and the tests deliver a contact
// between two objects, and both receive OnCollisionEnter2D, or OnTriggerEnter2D when either collider
// is a trigger, on the collider's object and on its rigidbody's object.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class Contacts
    {
        public static void Deliver(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>() ?? a.GetComponentInChildren<Collider2D>(true);
            Collider2D cb = b.GetComponent<Collider2D>() ?? b.GetComponentInChildren<Collider2D>(true);
            if (ca == null || cb == null)
            {
                Debug.LogError("hit: " + (ca == null ? a.name : b.name) + " has no Collider2D");
                return;
            }
            if (ca.isTrigger || cb.isTrigger)
            {
                Send(ca, "OnTriggerEnter2D", cb);
                Send(cb, "OnTriggerEnter2D", ca);
                return;
            }
            Vector2 pa = ca.transform.position, pb = cb.transform.position;
            Vector2 point = (pa + pb) / 2f;
            Vector2 va = ca.attachedRigidbody != null ? ca.attachedRigidbody.velocity : Vector2.zero;
            Vector2 vb = cb.attachedRigidbody != null ? cb.attachedRigidbody.velocity : Vector2.zero;
            Vector2 normalA = (pa - pb).normalized, normalB = -normalA;
            Send(ca, "OnCollisionEnter2D", new Collision2D(cb, ca, vb - va, new ContactPoint2D(point, normalA, cb, ca, vb - va)));
            Send(cb, "OnCollisionEnter2D", new Collision2D(ca, cb, va - vb, new ContactPoint2D(point, normalB, ca, cb, va - vb)));
        }

        static void Send(Collider2D own, string message, object arg)
        {
            var targets = new List<GameObject> { own.gameObject };
            Rigidbody2D rb = own.attachedRigidbody;
            if (rb != null && rb.gameObject != own.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets) Engine.SendMessage(go, message, arg);
        }
    }
}
