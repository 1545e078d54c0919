using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The player's control: press and drag back to draw the bow (the drag's direction aims, its
/// length pulls), release to shoot.
/// </summary>
public class DragConsoleController : MonoBehaviour {

	public StickmanUpdater stickmanUpdater;
	public float minForce = 200f;
	public float maxForce = 400f;
	public float minimumAngle = -50.1f;
	public float maximumAngle = 49.9f;
	public float minDragLength = 30;		// a shorter drag cancels the shot
	public float maxDragLength = 300;		// drag that pulls the bow fully
	public bool showGuide = false;			// draw the arrow's path while aiming

	[Serializable]
	public class ShootEvent : UnityEvent<float, float, Vector3> {}
	public ShootEvent onShootable = new ShootEvent();
	public UnityEvent onDie = new UnityEvent();

	private bool dragging;
	private Vector2 dragStart;

	public StickmanArcherCharacter archerCharacter {
		get { return stickmanUpdater.stickman; }
	}

	void Start () {
		stickmanUpdater.onDie.AddListener(onDie.Invoke);
	}

	void Update () {
		StickmanArcherCharacter character = archerCharacter;
		// no control while frozen or once the body is gone
		if (character == null || character.freeze) {
			dragging = false;
			return;
		}
		StickmanArcherController archer = character.archer;
		if (Input.GetMouseButtonDown(0) && touched(Input.mousePosition)) {
			dragging = true;
			dragStart = Input.mousePosition;
		}
		if (!dragging) return;

		Vector2 drag = dragStart - (Vector2)Input.mousePosition;
		bool mirrored = archer.transform.lossyScale.x < 0;
		// The aim is taken as for an archer facing right, then turned to the side it faces, as
		// AutomaticStickmanController does.
		float aim = Mathf.Clamp(Mathf.Atan2(drag.y, mirrored ? -drag.x : drag.x) * Mathf.Rad2Deg, minimumAngle, maximumAngle);
		float normalizedAngle = (aim - minimumAngle) / (maximumAngle - minimumAngle);
		float normalizedForce = Mathf.Clamp01(drag.magnitude / maxDragLength);
		float angle = mirrored ? 180 - aim : aim;
		float force = minForce + normalizedForce * maxForce;

		if (Input.GetMouseButtonUp(0)) {
			dragging = false;
			archer.hideGuide();
			Vector3 destination = new Vector2(float.NaN, float.NaN);
			if (drag.magnitude < minDragLength) {
				archer.shot(-1, angle, destination);	// back to idle
				return;
			}
			if (archer.isShootable()) {
				onShootable.Invoke(force, angle, destination);
			}
			archer.shot(force, angle, destination);
		} else {
			archer.bowling(normalizedForce, normalizedAngle);
			if (showGuide) {
				Vector2 velocity = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * force;
				archer.showGuide(velocity, arrowGravity(archer), Color.white);
			}
		}
	}

	// A press counts only inside this object's rect, so two players can share the screen.
	private bool touched(Vector2 point) {
		RectTransform area = (RectTransform)transform;
		return area.rect.Contains(area.InverseTransformPoint(point));
	}

	// gravity acting on the archer's arrows
	private Vector2 arrowGravity(StickmanArcherController archer) {
		WeaponGenerator weapon = archer.GetComponentInChildren<WeaponGenerator>(true);
		Rigidbody2D body = weapon == null ? null : weapon.arrowPrefab.GetComponentInChildren<Rigidbody2D>();
		return Physics2D.gravity * (body == null ? 1 : body.gravityScale);
	}
}
