/*
 * Shows the online leaderboard screen and keeps it in step with the shared ranking. Start opens
 * the panel, makes the first request for top players and starts a poll that runs every 0.1
 * real-time seconds. The poll compares the cached OldRanking with
 * socketplugin.ShareNetWork.liranking. The first time they differ, it rebuilds the view through
 * the arranger and animates the player's move from the rank shown before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineTopPlayerController : MonoBehaviour {
	public Transform panel;
	public OnlineTopPlayerArranger arranger;

	/// <summary>
	/// Cleanup action that requestTopPlayerInformation fills in through ref. It runs and becomes a
	/// no-op when the response arrives, and it runs again in OnDestroy.
	/// </summary>
	private System.Action release = () => {};

	private Animator anim;

	// Use this for initialization
	void Awake () {
		anim = GetComponent<Animator> ();
	}

	void Start () {
		panel.gameObject.SetActive (true);
		StartCoroutine(checkRankingData());
		StartCoroutine(InitInfo());
	}

	bool isUpdatedRanking;
	/// <summary>
	/// Starts a fresh copy of itself after each wait, so polling lasts for the object's life.
	/// isUpdatedRanking lets the refresh happen only once.
	/// </summary>
	IEnumerator checkRankingData() {
		yield return new WaitForSecondsRealtime(0.1f);
		//check Ranking on Share
		if(!isUpdatedRanking && isRankDataObsolete() && socketplugin.ShareNetWork.liranking != null && socketplugin.ShareNetWork.liranking.Count > 0) {
			isUpdatedRanking = true;
			StartCoroutine(updateContent(FOnTopPlayer.getRanking()));
		}
		StartCoroutine(checkRankingData());
	}

	IEnumerator CountTopPlayer() {
		yield return new WaitForSecondsRealtime(1f);
		StartCoroutine(CountTopPlayer());
	}

	FOnTopPlayer.PlayerList OldRanking;

	IEnumerator InitInfo () {
		yield return new WaitForEndOfFrame ();
		FOnTopPlayer.PlayerList playersInformation = FOnTopPlayer.requestTopPlayerInformation(this, (FOnTopPlayer.PlayerList info) => {
			release();
			release = () => {};
        }, ref release);
		if(playersInformation != null && playersInformation.playersInformation != null) {
			OldRanking = FOnTopPlayer.getPlayerList();
			arranger.setView(playersInformation);
			anim.SetBool ("show", true);
		}
	}

	/// <summary>
	/// The data counts as obsolete when nothing is cached, the shared list is empty, the lengths
	/// differ, or any entry differs in rank, name, country code or coin at the same position.
	/// </summary>
	public bool isRankDataObsolete() {
		if(OldRanking == null)
			return true;

		if(socketplugin.ShareNetWork.liranking == null || socketplugin.ShareNetWork.liranking.Count == 0) {
			return true;
		}

		if(OldRanking.playersInformation.Length != socketplugin.ShareNetWork.liranking.Count)
			return true;
		for(int i = 0; i < socketplugin.ShareNetWork.liranking.Count; i++) {
			if(!isEqual(OldRanking.playersInformation[i], socketplugin.ShareNetWork.liranking[i]))
				return true;
		}
		return false;
	}

	private bool isEqual(FOnTopPlayer.PlayerInformation rank1, socketplugin.Ranking rank2)
	{
		return rank1.rank == rank2.i && rank1.name.Equals(rank2.name) && rank1.countryCode.Equals(rank2.countrycode) && rank1.coin == rank2.score;
	}

	IEnumerator updateContent(FOnTopPlayer.PlayerList info) {
		yield return new WaitForEndOfFrame ();
		if(info.playersInformation.Length!=0) {
			FOnTopPlayer.setPlayerList(info);
			int oldPlayerIndex = (arranger.playersInformation==null)?-1:arranger.playersInformation.playerIndex;
			// Rank shown before for the player, with the index clamped to the last row. It is -1
			// when nothing was shown, and the new rank is then passed instead.
			int oldRank = arranger.playersInformation==null?-1:arranger.playersInformation.playersInformation[Mathf.Min(arranger.playersInformation.playerIndex, arranger.playersInformation.playersInformation.Length-1)].rank;
			arranger.setView(info);
			anim.SetBool ("show", true);
			// Animation runs only with more than one row, at 155 units per second and with no
			// delay.
			if(info.playersInformation.Length>1) {
				arranger.AnimateArrange(info.playerIndex, oldRank>=0?oldRank:info.playersInformation[info.playerIndex].rank, oldPlayerIndex, 155, 0);
			}
		} else {}
		OldRanking = FOnTopPlayer.getPlayerList();
	}

	public void RenameButton() {
		OnlineCommunicateLoginController.i.LogOut();
		OnlineSelectNameController.forceRename = true;
		OnlineSceneManager.loadSelectMode();
	}

	void OnDestroy() {
		release();
	}
}
