/*
 * Wraps child UI elements horizontally between two markers so a row can scroll endlessly. Start
 * records the children once and puts the markers on this rect's min and max corners. Each frame,
 * Update moves a child that has left one side over to the other side.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollController : MonoBehaviour {
	public Transform ClampStart,ClampEnd;

	List<RectTransform> Childs = new List<RectTransform>();

	void Start () {
		foreach (Transform child in transform) {
			Childs.Add (child.GetComponent<RectTransform> ());
		}
		ClampStart.transform.position = transform.TransformPoint(GetComponent<RectTransform> ().rect.min);
		ClampEnd.transform.position = transform.TransformPoint(GetComponent<RectTransform> ().rect.max);
	}

	// Update is called once per frame
	void Update () {
		foreach (RectTransform child in Childs) {
			var childMax = child.TransformPoint (child.rect.max);
			var childMin = child.TransformPoint (child.rect.min);
			var childCenter = child.TransformPoint (Vector3.zero);
			// Overshoot past ClampStart is carried over to the other side. Example: with
			// ClampStart 0, ClampEnd 100 and child edges -22..-2 around pivot -12, x = 100 + (-2)
			// + (-10) = 88.
			if (childMax.x < ClampStart.position.x) {
				child.transform.position = new Vector3 (ClampEnd.position.x + (childMax.x - ClampStart.position.x) + (childMin.x - childCenter.x), child.transform.position.y, child.transform.position.z);
			} else if (childMin.x > ClampEnd.position.x) {
				child.transform.position = new Vector3 (ClampStart.position.x + (childMin.x - ClampEnd.position.x) + (childMax.x - childCenter.x), child.transform.position.y, child.transform.position.z);
			}
		}
	}
}
