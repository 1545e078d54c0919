/*
 * Lays out a scrollable leaderboard and animates the current player's change of place. setView
 * must run first. It removes old rows, clones a row from one of two hidden templates per entry
 * (the player's own template for playerIndex), stacks the rows at fixed spacing, sizes the content
 * and scrolls to the player. AnimateArrange then uses those rows and that list. It sets the
 * player's row at its old slot and tweens it to the new one. The rows in between start in their
 * old slots and shift one slot each, with staggered real-time tweens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OnlineTopPlayerArranger : MonoBehaviour {
	/// <summary>
	/// Row i is centred at y = -(paddingTop + space/2 + space*i). With paddingTop 20 and space 100,
	/// row 2 sits at -270.
	/// </summary>
	public float paddingTop;
	public float paddingBottom;
	public float space;
	public AnimationCurve playerMoveCurve;
	public AnimationCurve anotherPlayerMoveDownCurve;
	public AnimationCurve anotherPlayerMoveUpCurve;
	public OnlineTopPlayerItemController player;
	public OnlineTopPlayerItemController anotherPlayer;

	private RectTransform _rectTransform;
	public RectTransform rectTransform {
		get {
			if(_rectTransform==null) {
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	
	private OnlineTopPlayerItemController[] items;
	[System.NonSerialized]
	public FOnTopPlayer.PlayerList playersInformation;
	
	private ScrollRect scrollRect;
	private RectTransform scrollRectTransform;

	// Use this for initialization
	void Awake () {
		player.gameObject.SetActive(false);
		anotherPlayer.gameObject.SetActive(false);
		scrollRect = GetComponentInParent<ScrollRect>();
		scrollRectTransform = scrollRect.GetComponent<RectTransform>();
	}
	
	public void setView(FOnTopPlayer.PlayerList playersInformation) {
		this.playersInformation = playersInformation;
		// Removes the rows left by a previous call and keeps the two templates.
		for(int i=transform.childCount-1;i>=0;i--) {
			if(transform.GetChild(i)!=player.transform&&transform.GetChild(i)!=anotherPlayer.transform) {
				GameObject.Destroy(transform.GetChild(i).gameObject);
			}
		}

		float playerY = 0;
		FOnTopPlayer.PlayerInformation[] playArray = playersInformation.playersInformation;
		items = new OnlineTopPlayerItemController[playArray.Length];
		for(int i=0;i<playArray.Length;i++) {
			OnlineTopPlayerItemController prefab = (i==playersInformation.playerIndex)?player:anotherPlayer;
			OnlineTopPlayerItemController it = Instantiate(prefab, prefab.transform.parent, false);
			it.rectTransform.anchoredPosition = new Vector2(it.rectTransform.anchoredPosition.x, -(paddingTop + space/2 + space*i));
			it.setValue(playArray[i], playArray[i].rank);
			it.gameObject.SetActive(true);
			items[i] = it;
			if(i==playersInformation.playerIndex) {
				playerY = it.rectTransform.anchoredPosition.y;
			}
		}
		// Content height covers every row plus both paddings. Ten rows at 100 with paddings 20 and
		// 30 give 1050.
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, playArray.Length*space + paddingTop + paddingBottom);
		updateScrollRectCenter(playerY);
	}

	/// <summary>
	/// Turns a row's y into the vertical normalized position that centres that row in the viewport,
	/// clamped at the top and bottom. With a 400-high viewport and 1000-high content (600
	/// scrollable), a row at -500 gives (500 - 200) / 600 = 0.5. Rows within 200 of the top give 1.
	/// When nothing can scroll, the first two branches cover every value, so no division by zero
	/// happens.
	/// </summary>
	private void updateScrollRectCenter(float value) {
		float _value = Mathf.Abs(value);
		float height = Mathf.Max(scrollRect.content.rect.height - scrollRectTransform.rect.height, 0);
		float y = 0;
		if(_value<=scrollRectTransform.rect.height/2) {
			y = 0;
		} else if(_value>=scrollRectTransform.rect.height/2 + height) {
			y = 1;
		} else {
			y = (_value - scrollRectTransform.rect.height/2)/height;
		}
		scrollRect.verticalNormalizedPosition = 1 - y;
	}

	/// <summary>
	/// Both indices are clamped to the last row. The player's old slot comes from sorting with the
	/// player's rank replaced by oldRank, or it is oldIndex when that row's current rank equals
	/// oldRank. The player's row jumps to the old slot's y and, after the delay, tweens back to its
	/// real y. Duration is distance divided by speed: 300 units at 155 take about 1.94 s.
	/// </summary>
	public void AnimateArrange(int _playerIndex, int oldRank, int _oldIndex, float speed, float delay) {
		int playerIndex = Mathf.Min(_playerIndex, playersInformation.playersInformation.Length-1);
		int oldIndex = Mathf.Min(_oldIndex, playersInformation.playersInformation.Length-1);
		FOnTopPlayer.PlayerInformation player = playersInformation.playersInformation[playerIndex];
		List<FOnTopPlayer.PlayerInformation> list = new List<FOnTopPlayer.PlayerInformation>(playersInformation.playersInformation).OrderBy((FOnTopPlayer.PlayerInformation info) => {
			if(info==player)
				return oldRank;
			return info.rank;
		}).ToList();
		int index = list.IndexOf(player);
		if(oldIndex>=0 && playersInformation.playersInformation[oldIndex].rank==oldRank) {
			index = oldIndex;
		}
		OnlineTopPlayerItemController playerItem = items[playerIndex];
		float playerY = playerItem.rectTransform.anchoredPosition.y;
		float newPlayerY = items[index].rectTransform.anchoredPosition.y;
		float duration = Mathf.Abs(playerY - newPlayerY)/speed;
		playerItem.rectTransform.anchoredPosition = new Vector2(playerItem.rectTransform.anchoredPosition.x, newPlayerY);
		updateScrollRectCenter(newPlayerY);
		playerItem.StartCoroutine(UniGOFunc.delayCoroutineRealtime(() => {
			TweenAction.addTweenAction(playerItem.gameObject, (float value) => {
				playerItem.rectTransform.anchoredPosition = new Vector2(playerItem.rectTransform.anchoredPosition.x, value);
				updateScrollRectCenter(value);
			}, new Vector2(newPlayerY, playerY), duration, playerMoveCurve).ignoreTimeScale(true);
		}, delay));
		// The player moved up, so each row in between was one slot higher before. Each row is
		// placed space higher and tweens down by space over 80% of one slot's share. Rows nearer
		// the player's new slot start later: with 3 rows at 1 s each, steps 0, 1 and 2 wait 2.2 s,
		// 1.2 s and 0.2 s, plus the delay.
		if(playerIndex<index) {
			int i=playerIndex+1;
			int step=0;
			while(i<=index) {
				OnlineTopPlayerItemController item = items[i];
				float _deltarank = Mathf.Abs(playerIndex - index);
				float _duration = duration/_deltarank;
				item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, item.rectTransform.anchoredPosition.y + space);
				item.StartCoroutine(UniGOFunc.delayCoroutineRealtime(() => {
					TweenAction.addTweenAction(item.gameObject, (float value) => {
						item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, value);
					}, new Vector2(item.rectTransform.anchoredPosition.y, item.rectTransform.anchoredPosition.y - space), _duration*.8f, anotherPlayerMoveUpCurve).ignoreTimeScale(true);
				}, Mathf.Max((_deltarank - step)*_duration - _duration*.8f,0) + delay));
				i++;step++;
			}
		} else if(playerIndex>index) {
			int i=playerIndex-1;int step=0;
			while(i>=index) {
				OnlineTopPlayerItemController item = items[i];
				float _deltarank = Mathf.Abs(playerIndex - index);
				float _duration = duration/_deltarank;
				item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, item.rectTransform.anchoredPosition.y - space);
				item.StartCoroutine(UniGOFunc.delayCoroutineRealtime(() => {
					TweenAction.addTweenAction(item.gameObject, (float value) => {
						item.rectTransform.anchoredPosition = new Vector2(item.rectTransform.anchoredPosition.x, value);
					}, new Vector2(item.rectTransform.anchoredPosition.y, item.rectTransform.anchoredPosition.y + space), _duration*.8f, anotherPlayerMoveDownCurve).ignoreTimeScale(true);
				}, Mathf.Max((_deltarank - step)*_duration - _duration*.8f,0) + delay));
				i--;step++;
			}
		} else {}
		// The rank label animates from oldRank over the same duration and delay.
		items[playerIndex].animateRank(oldRank, duration, delay);
	}
}
