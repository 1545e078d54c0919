using UnityEngine;

/// <summary>
/// Scene controller of TwoPlayer: a round lasts until one side's archer dies; the death counts the
/// two-player achievement and the scene starts again 1.5 s later.
/// </summary>
public class TwoPlayerSceneController : MonoBehaviour {
	public StickmanUpdater[] players;

	private bool roundOver;

	void Start () {
		foreach (StickmanUpdater player in players) {
			player.onDie.AddListener (onPlayerDie);
		}
	}

	/// <summary>
	/// Only the first death of a round counts; the round restarts after the same delay as the trial.
	/// </summary>
	public void onPlayerDie () {
		if (roundOver) {
			return;
		}
		roundOver = true;
		ArchievementList.instance.addPlayTwoPlayerModeArchievement (1);
		StartCoroutine (UniGOFunc.delayCoroutine (() => {
			SceneManager.resetCurrentScene ();
		}, 1.5f));
	}

	/// <summary>
	/// Bound to the scene's back button.
	/// </summary>
	public void backButton () {
		SceneManager.startMenu ();
	}
}
