using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coins dropped by a killed archer: cost is paid to the player when it is taken, on its first
/// frame, and the "+cost" tip disappears after duration seconds.
/// </summary>
public class CoinTakeController : MonoBehaviour {

	public int cost;
	public float duration = 1;

	void Start () {
		GamePref.addCoin(cost);
		PlayingSceneController.instance.collectedCoin += cost;
		CoinController.UpdateUIAll();
		foreach (var text in GetComponentsInChildren<Text>()) {
			text.text = "+" + cost;
		}
		Destroy(gameObject, duration);
	}
}
