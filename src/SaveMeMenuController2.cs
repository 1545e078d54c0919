using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Save me menu controller when player dies
/// </summary>
public class SaveMeMenuController2 : MonoBehaviour {
	public UnityEvent onBuyComplete;
	public UnityEvent onClose;

	public Text DiamondNumber;

	private Animator anim;
	private CountdownController counter;

	private bool requestingAdvert = false;
	private bool buyCompleted = false;

	/// <summary>
	/// Gems needed per revive from this menu; shown in Awake.
	/// </summary>
	private int diamondCost = 10;

	void Awake () {
		DiamondNumber.text = diamondCost.ToString ();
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
	}

	public void buyByDiamond()
	{
		if(GamePref.getDiamond() >= diamondCost) {
			GamePref.addDiamond (-diamondCost);
			buyComplete ();

			DiamondController.UpdateUIAll (0, 0.6f);
		}
		else {
			DiamondController.NotEnoughDiamondAll ();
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

		// Deactivates after 0.3 s for the hide animation; an inactive object cannot run a
		// coroutine, so it is deactivated at once instead.
		if (gameObject.activeInHierarchy && gameObject.activeSelf) {
			//If this gameObject is in activated state, deactive it after a short delay
			//In this delayed time, SaveMeMenu's show -> false animation is being done!
			StartCoroutine (deactiveGameObject (0.3f));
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
