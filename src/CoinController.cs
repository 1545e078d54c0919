/*
 * Shows the saved coin total in a child Text and animates it towards the stored value when asked.
 * It shakes itself when coins run short and opens the shared shop window on a chosen tab. The
 * count-up helper is added in Start, so updateUI does nothing before then. The static helpers
 * apply an update or shake to every CoinController in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinController : MonoBehaviour
{
    private Text _textNumber;
    [HideInInspector]
    public long currentCoin;
    [HideInInspector]
    public long addedCoin;

    TextValueCountTo valueCount;
    ShopCoinController shopCoin;



    private Text textNumber
    {
        get
        {
            if (_textNumber == null)
            {
                // The first Text found among the children is cached and used for all later reads.
                _textNumber = transform.GetComponentInChildren<Text>();
            }
            return _textNumber;
        }
    }
    // Use this for initialization
    void Start()
    {
        currentCoin = GamePref.getCoin();
        textNumber.text = "" + currentCoin;
        valueCount = textNumber.gameObject.AddComponent<TextValueCountTo>();
    }


    void OnEnable()
    {
        currentCoin = GamePref.getCoin();
        // Re-enabling shows the stored total at once, without the count-up animation.
        textNumber.text = "" + currentCoin;
    }
    public void addCoin(int addValue, float updateUIDelay = 0)
    {
        // addedCoin only accumulates. The display animates to GamePref.getCoin(), so the stored
        // total must already include the added coins.
        addedCoin += addValue;
        updateUI(updateUIDelay);
    }

    public void updateUI(float delay = 0, float duration = 0.6f)
    {
        if (valueCount != null)
        {
            valueCount.newValueTo(GamePref.getCoin(), duration, delay);
        }
    }




    public void NotEnoughCoin()
    {
        //find some tween action
        foreach (var item in GetComponents<TweenAction>())
        {
            // Earlier shake tweens are removed first. Their onDestroy handlers put the object back
            // at its resting position.
            Destroy(item);
        }
        StopAllCoroutines();
        // The new shake starts one frame later, after the destroyed tweens are gone. Its saved
        // position is therefore the restored one and not a shaken one.
        StartCoroutine(NormalCoroutine(delegate
        {
            var textNumberPosition = transform.localPosition;
            var ta = TweenAction.addTweenAction(gameObject, delegate (float value)
            {
                // For 0.5 s of unscaled time, each tween step moves the whole object up to 8 units
                // from its saved position on each axis.
                transform.localPosition = textNumberPosition + new Vector3(Random.Range(-8.0f, 8.0f), Random.Range(-8.0f, 8.0f));
            }, new Vector2(0, 1), 0.5f);
            ta.ignoreTimeScale(true);
            ta.onDestroy += delegate
            {
                transform.localPosition = textNumberPosition;
            };
        }));
    }
    IEnumerator NormalCoroutine(System.Action action)
    {
        yield return null;
        action();
    }


    public void showShopCoin()
    {
        if (shopCoin == null)
        {
            // The shop window is created from Resources on first use, under the upper canvas, and
            // reused after that.
            shopCoin = Instantiate<ShopCoinController>(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        // The argument is the tab index: 1 opens coins, 0 weapons and 3 armor.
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

    public void showArmor()
    {
        if (shopCoin == null)
        {
            shopCoin = Instantiate<ShopCoinController>(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        shopCoin.show(3);
    }

    /// <summary>
    /// Every CoinController in the scene is updated, so all coin displays animate together.
    /// </summary>
    public static void UpdateUIAll(float delay = 0, float duration = 0.6f)
    {
        foreach (CoinController coinController in FindObjectsOfType<CoinController>())
        {
            {
                coinController.updateUI(delay, duration);
            }
        }
    }


    public static void NotEnoughCoinAll()
    {
        foreach (CoinController coinController in FindObjectsOfType<CoinController>())
        {
            coinController.NotEnoughCoin();
        }
    }
}
