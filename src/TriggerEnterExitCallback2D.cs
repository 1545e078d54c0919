/*
 * Relays each 2D trigger entry to onTriggerEnter listeners, passing this object and the entering
 * collider.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEnterExitCallback2D : ColliderCallbackInterface {

	/// <summary>
	/// Serializable so listeners can be wired in the Inspector.
	/// </summary>
	[System.Serializable]
	public class TriggerEvent2D : UnityEvent<GameObject, Collider2D> {}
	public TriggerEvent2D onTriggerEnter = new TriggerEvent2D();

	void OnTriggerEnter2D(Collider2D coll) {
		onTriggerEnter.Invoke(gameObject, coll);
	}
}
