using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Save me menu controller when player dies
/// </summary>
public class SaveMeMenuController : MonoBehaviour {
	public UnityEvent onBuyComplete;
	public UnityEvent onClose;

	/// <summary>
	/// Coins needed per revive from this menu.
	/// </summary>
	private int coinCost = 500;

	private Animator anim;
	private CountdownController counter;

	private bool requestingAdvert = false;
	private bool buyCompleted = false;

	void Awake () {
	}

	/// <summary>
	/// Start UI to be shown on the screen
	/// </summary>
	public void startUI()
	{
		gameObject.SetActive (true);
		// Stops any pending deactivation from a previous buyComplete so it cannot hide the menu
		// just reopened.
		StopAllCoroutines ();

		//Start countdown (10 seconds)
		Text timeCount = transform.Find("Panel/Content/Time/Value").GetComponent<Text>();
		//Count controller is added in AllResourceAddDropdown group (IOS), But PlayingScene is only build
		CountdownController[] counters = timeCount.GetComponents<CountdownController>();
		// Old counters are removed before a new one is added, so only one countdown can call
		// closeMenu.
		foreach (CountdownController oldCounter in counters) {
			Destroy (oldCounter);
		}
		counter = timeCount.gameObject.AddComponent<CountdownController>();
		counter.duration = 10;
		counter.onCountFinish = new UnityEvent ();
		counter.onCountFinish.AddListener (closeMenu);
		counter.resetTime (0);

		//Show UI
		if (anim == null) {
			anim = GetComponent<Animator> ();
		}
		anim.SetBool ("show", true);

		//Check all texts' raycastTarget, and make all of them interactable
		//mainly for common buttons
		buyCompleted = false;
		raycastTarget(true);

		//Check internet connection
		Button videoAdsButton = transform.Find("Panel/Content/VideoButton").GetComponent<Button>();
		// Off until a request succeeds; with no connection the video button stays disabled for
		// this showing.
		videoAdsButton.interactable = false;
		StartCoroutine(checkInternetConnection((bool isConnected) => {
			if(isConnected)
			{
				videoAdsButton.interactable = true;
			}
		}));
	}

	/// <summary>
	/// Check whether this device is connected to internet with google
	/// </summary>
	/// <param name="action">Action to perform when checking is done</param>
	private IEnumerator checkInternetConnection(System.Action<bool> action){
		// Any request error counts as offline.
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null) {
			action (false);
		}
		else {
			action(true);
		}
	}

	public void buyByCoin()
	{
		if(GamePref.getCoin() >= coinCost) {
			GamePref.addCoin (-coinCost);
			buyComplete ();

			updateCoinUI ();
		}
		else {
			notEnoughCoin ();
		}
	}

	public void buyByAds()
	{
		requestingAdvert = true;
		UnityEvent onComplete = new UnityEvent ();
		onComplete.AddListener (buyByAdsComplete);
		UnityEvent onFailed = new UnityEvent ();
		onFailed.AddListener (buyByAdsFailed);

		// The countdown is paused while the ad plays, so the menu cannot close under it.
		counter.stop = true;
		counter.onCountFinish = new UnityEvent ();
		GlobalFunction.saveMeRequest (onComplete, onFailed);
	}

	public void buyByAdsComplete()
	{
		requestingAdvert = false;
		buyComplete ();
	}

	public void buyByAdsFailed()
	{
		requestingAdvert = false;
		// On a failed ad the close handler is attached again and the countdown goes on.
		counter.stop = false;
		counter.duration = 10;
		counter.onCountFinish = new UnityEvent ();
		counter.onCountFinish.AddListener (closeMenu);
	}

	public void buyComplete()
	{
		buyCompleted = true;
		anim.SetBool ("show", false);
		counter.stop = true;
		counter.onCountFinish = new UnityEvent ();

		// Deactivates after 1 s so the hide animation can play; an inactive object cannot run a
		// coroutine, so it is deactivated at once instead.
		if (gameObject.activeInHierarchy && gameObject.activeSelf) {
			//If this gameObject is in activated state, deactive it in 1 seconds
			//In this delayed time, SaveMeMenu's show -> false animation is being done!
			StartCoroutine (deactiveGameObject (1f));
		} else {
			//Deactive immediately if it had been done
			gameObject.SetActive (false);
		}

		onBuyComplete.Invoke ();	
		raycastTarget (false);
	}

	private IEnumerator deactiveGameObject(float delay)
	{
		yield return new WaitForSeconds (delay);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Close this SaveMe menu (Didn't saved)
	/// </summary>
	public void closeMenu()
	{//Close menu
		// A countdown that finishes after a purchase must not end the game.
		if (buyCompleted) {
			//do not close if buy is already compelete (For counter bug)
			return;
		}


		gameObject.SetActive (false);
		counter.onCountFinish = new UnityEvent ();//remove close event!
		counter.stop = true;

		onClose.Invoke ();
		raycastTarget (false);
	}

	/// <summary>
	/// Update the coin text UI
	/// </summary>
	private void updateCoinUI()
	{
		foreach (CoinController control in FindObjectsOfType<CoinController> ()) {
			control.updateUI (0, 0.6f);
		}
	}

	private void notEnoughCoin()
	{
		foreach (CoinController control in FindObjectsOfType<CoinController> ()) {
			iTween.ShakePosition (control.gameObject, new Vector2 (8, 8), 0.5f);
		}
	}

	private void raycastTarget(bool isEnable)
	{
		foreach (Text text in GetComponentsInChildren<Text>(true)) {
			if (text.GetComponent<ChangeExclude> () == null) {
				text.raycastTarget = isEnable;
			}
		}
		foreach (Image image in GetComponentsInChildren<Image>(true)) {
			if (image.GetComponent<ChangeExclude> () == null) {
				image.raycastTarget = isEnable;
			}
		}
	}
}
