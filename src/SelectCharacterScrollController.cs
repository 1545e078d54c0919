/*
 * Snaps a horizontal strip of character items so that one sits on the CenterPosition marker. Start
 * jumps to the current armor, or the left player's armor in two-player mode. It then polls
 * UpdateCenterView every 0.2 seconds to highlight the nearest item and refresh the price and
 * character views. After a drag ends, a coroutine waits until the ScrollRect speed drops below
 * StopVelocity and then tweens the nearest item to the center.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectCharacterScrollController : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	public float StopVelocity;
	public RectTransform CharacterBoard;
	public List<ScrollCharacterItemController> Characters;
	public Transform CenterPosition;
	public ScrollRect ScrollPanel;

	public CharacterViewController CharacterView;
	public SelectCharacterPriceViewController PriceView;

	TweenAction ToCenterAction;

	void Start() {
		var ID = SelectCharacterController.SinglePlayer ? ShopArmorList.armors.ToList ().IndexOf (ShopArmorList.getCurrentArmor ()) : ShopArmorList.TwoPlayerArmorLeft.getValue ();

		SetCenter (ID, 0f);
		UpdateCenterView ();
		InvokeRepeating ("UpdateCenterView", 0.2f, 0.2f);

		if (!SelectCharacterController.SinglePlayer) {
			foreach (var child in Characters) {
				Destroy (child.transform.Find ("Border On").gameObject);
			}
		}
	}

	public int GetMostCenter() {
		// Returns the index of the item with the smallest horizontal distance to the marker.
		// OrderBy is stable, so a tie goes to the lower index, and an empty list yields -1.
		return Characters.IndexOf(Characters.OrderBy (child => Mathf.Abs (child.transform.position.x - CenterPosition.position.x)).FirstOrDefault ());
	}

	public void SetCenter(int ItemID, float Duration = 0.15f) {
		var Distance = CenterPosition.position.x - Characters [ItemID].transform.position.x;

		Destroy (ToCenterAction);
		float lastValue = 0f;

		ScrollPanel.velocity = Vector2.zero;

		if (Duration <= 0f) {
			foreach (var child in Characters) {
				child.transform.position += new Vector3 (Distance, 0f, 0f);
			}
		} else {
			// Each step moves the items by the change in tween value since the last step, so the
			// steps add up to Distance. For example, with Distance 300, values 0.25 then 0.6 move
			// 75 then 105.
			ToCenterAction = TweenAction.addTweenAction (gameObject, (value) => {
				var DistanceToMove = value - lastValue;
				lastValue = value;
				foreach (var child in Characters) {
					child.transform.position += new Vector3 (Distance * DistanceToMove, 0f, 0f);
				}
			}, new Vector2 (0f, 1f), Duration);

		}
	}

	void UpdateCenterView() {
		var CenterID = GetMostCenter ();
			
		for (int i = 0; i < Characters.Count; i++) {
			Characters [i].Active (i == CenterID);

			if (!SelectCharacterController.SinglePlayer) {
				if (SelectCharacterController.TwoPlayerSelectState == 0) {
					Characters [i].ActivePlayer1 (i == CenterID);
				} else {
					Characters [i].ActivePlayer2 (i == CenterID);
				}
			}
		}

		PriceView.SetView (CenterID);
		CharacterView.SetView (CenterID);
	}

	IEnumerator WatchVelocityCoroutine;

	public void OnBeginDrag (PointerEventData data) {
		Destroy (ToCenterAction);
		if (WatchVelocityCoroutine != null) {
			StopCoroutine (WatchVelocityCoroutine);
		}
	}

	public void OnEndDrag (PointerEventData data) {
		Destroy (ToCenterAction);
		if (WatchVelocityCoroutine != null) {
			StopCoroutine (WatchVelocityCoroutine);
		}
		WatchVelocityCoroutine = UniGOFunc.WaitCoroutine (()=> ScrollPanel.velocity.magnitude < StopVelocity, () => SetCenter(GetMostCenter(), 0.15f));
		StartCoroutine (WatchVelocityCoroutine);
	}
}
