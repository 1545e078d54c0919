/*
 * Shows the saved diamond total in the child Text "Number" and animates it towards the stored
 * value. It shakes that text when diamonds run short and opens the shared shop window on a tab.
 * The count-up helper is added in Start, so updateUI does nothing before Start. The static helpers
 * apply to every DiamondController in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiamondController : MonoBehaviour
{
	private Text _textNumber;
	
	TextValueCountTo valueCount;
	ShopCoinController shopCoin;



	private Text textNumber
	{
		get{
			if(_textNumber==null){
                // The Text is looked up under a child named exactly "Number" and cached after the
                // first access.
                _textNumber = transform.Find("Number").GetComponent<Text>();
            }
			return _textNumber;
		}
	}
	// Use this for initialization
	void Start ()
	{
		textNumber.text = "" + GamePref.getDiamond ();
		valueCount = textNumber.gameObject.AddComponent<TextValueCountTo> ();
	}
	
	void OnEnable ()
	{
		// On enable, the stored total is written directly, without animation.
		textNumber.text = "" + GamePref.getDiamond ();
	}

	public void updateUI(float delay=0,float duration=0.6f){
		if (valueCount != null)
		{
			// The counter animates from its current value to the stored diamond total over
			// duration seconds, after delay.
			valueCount.newValueTo(GamePref.getDiamond(), duration, delay);
		}
	}

    public void showShopCoin()
    {
        if (shopCoin == null)
        {
            shopCoin = Instantiate<ShopCoinController>(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        shopCoin.show(1);
    }

    public void showWeapons()
    {
        if (shopCoin == null)
        {
            shopCoin = Instantiate<ShopCoinController>(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        shopCoin.show(0);
    }

    public void showShopDiamond()
    {
        if (shopCoin == null)
        {
            shopCoin = Instantiate<ShopCoinController>(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        // The argument is the tab index: 1 opens coins, 0 weapons and 4 diamonds.
        shopCoin.show(4);
    }

    public void NotEnoughDiamond()
    {
        //find some tween action
        foreach(var item in GetComponents<TweenAction>())
        {
            // Earlier shake tweens are destroyed, and their onDestroy handlers put the text back
            // first.
            Destroy(item);
        }
        StopAllCoroutines();
        // The new shake is started a frame later, once the destroyed tweens are gone, so the
        // position it saves is the restored one.
        StartCoroutine(NormalCoroutine(delegate
        {
            //texnumber position
            var textNumberPosition = textNumber.transform.localPosition;
            var ta = TweenAction.addTweenAction(gameObject, delegate (float value)
            {
                // Only the number text shakes, up to 8 units on each axis for 0.5 s in unscaled
                // time. The object itself stays still.
                textNumber.transform.localPosition = textNumberPosition + new Vector3(Random.Range(-8.0f, 8.0f), Random.Range(-8.0f, 8.0f));
            }, new Vector2(0,1),0.5f);
            ta.ignoreTimeScale(true);
            ta.onDestroy += delegate
            {
                textNumber.transform.localPosition = textNumberPosition;
            };
        }));
    }
    IEnumerator NormalCoroutine(System.Action action)
    {
        yield return null;
        action();
    }

    public static void UpdateUIAll(float delay = 0, float duration = 0.6f)
    {
        foreach (DiamondController diamondController in FindObjectsOfType<DiamondController>())
        {
            diamondController.updateUI(delay, duration);
        }
    }

    public static void NotEnoughDiamondAll()
    {
        foreach (DiamondController diamondController in FindObjectsOfType<DiamondController>())
        {
            diamondController.NotEnoughDiamond();
        }
    }
}
