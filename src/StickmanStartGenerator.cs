using UnityEngine;
using System.Linq;

/// <summary>
/// Body parts and joints of an archer: kept still while it is animated, released when it dies.
/// </summary>
public class StickmanStartGenerator : MonoBehaviour {

	[System.NonSerialized]
	public GameObject[] childs;		// every part under the archer

	void Awake () {
		childs = GetComponentsInChildren<Transform>(true).Select(part => part.gameObject).ToArray();
	}

	public void enableJoints(bool enable) {
		foreach (var joint in GetComponentsInChildren<Joint2D>(true)) {
			joint.enabled = enable;
		}
	}

	public void beStatic(bool isStatic) {
		foreach (var body in GetComponentsInChildren<Rigidbody2D>(true)) {
			body.bodyType = isStatic ? RigidbodyType2D.Static : RigidbodyType2D.Dynamic;
		}
	}

	/// <summary>
	/// Fits each hinge to the current pose: the connected anchor is put where the joint's anchor
	/// now lies, so the parts do not jump when physics takes over.
	/// </summary>
	public void resetHingeJoint2D() {
		foreach (var hinge in GetComponentsInChildren<HingeJoint2D>(true)) {
			if (hinge.connectedBody == null) continue;
			hinge.autoConfigureConnectedAnchor = false;
			hinge.connectedAnchor = hinge.connectedBody.transform.InverseTransformPoint(hinge.transform.TransformPoint(hinge.anchor));
		}
	}
}
