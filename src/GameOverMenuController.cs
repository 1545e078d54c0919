using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game over panel of the single-player match: score, best score and coins collected.
/// </summary>
public class GameOverMenuController : MonoBehaviour {

	public Text scoreText;
	public Text bestText;
	public Text coinText;

	public void setValue(int score, int best, int coin) {
		scoreText.text = score.ToString();
		bestText.text = best.ToString();
		coinText.text = coin.ToString();
		// Each game over counts towards the rate prompt, which shows on every fifth.
		RateMeController.showRateMe();
	}
}
