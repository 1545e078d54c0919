/*
 * Forwards a hit's damage and collision to whatever listeners are attached to onBeHit.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterDamageReceiver : MonoBehaviour {

    public DamageEvent onBeHit = new DamageEvent();

    public void beHit(float healthDamage, Collision2D coll) {
        onBeHit.Invoke(healthDamage, coll);
    }

    [System.Serializable]
    public class DamageEvent : UnityEvent<float, Collision2D> { };
}
