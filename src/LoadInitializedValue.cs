/*
 * Sends the player back to mode selection when this scene opens without paired opponent
 * information.
 */
using UnityEngine;

public class LoadInitializedValue : MonoBehaviour
{
	void Awake() {
		if (OnlineLoadingCommunicate.pairedInformation == null) {
			OnlineSceneManager.loadSelectMode ();
		}
	}
}
