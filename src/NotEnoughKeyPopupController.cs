/*
 * A popup shown when keys run out. It fades in over 0.3 s and offers keys either for a rewarded
 * video (3 keys) or for 200 diamonds (5 keys). Hide fades the popup out and destroys it, and the
 * ButtonClicked latch makes sure this happens only once. ShowPopup refuses to create a second
 * popup while one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughKeyPopupController : MonoBehaviour
{
    public CanvasGroup UICanvasGroup;

    /// <summary>
    /// Set by Hide. After that, further Hide calls and GoToShop do nothing.
    /// </summary>
    bool ButtonClicked = false;

    // Use this for initialization
    void Start()
    {
        UICanvasGroup.alpha = 0;

        var action = TweenAction.addTweenAction(gameObject, delegate (float value)
        {
            UICanvasGroup.alpha = value;
        }, new Vector2(0, 1), 0.3f, null).ignoreTimeScale(true);
    }

    public void GoToShop()
    {
        if (ButtonClicked)
        {
            return;
        }

        Hide();
        Debug.Log("Go to shop");
    }

    public void BuyAds()
    {
        int adsKey = 3;

        GlobalFunction.itemVideoRewardAds(delegate {
            //wait until show video
        },
        delegate (bool success)
        {
            if (success)
            {
                //Reward Success
                PlayLifePref.AddFullKey(adsKey);
                // The key display is refreshed only after the reward succeeded; a failed or
                // skipped video changes nothing.
                PlayLifeViewController.UpdateUIAll(0, 0.6f);

                Hide();
            }
        });
    }

    public void BuyDiamond()
    {
        int price = 200;
        int addKey = 5;

        // The purchase goes through when the balance is at least the price: 250 diamonds leaves 50
        // plus 5 more keys, while 150 triggers the not-enough-diamond display and spends nothing.
        if (GamePref.getDiamond() >= price)
        {
            GamePref.addDiamond(-price);
            PlayLifePref.AddFullKey(addKey);

            DiamondController.UpdateUIAll(0, 0.6f);
            PlayLifeViewController.UpdateUIAll(0, 0.6f);
            Hide();
        }
        else
        {
            DiamondController.NotEnoughDiamondAll();
        }       
    }

    public void Hide()
    {
        if (ButtonClicked)
        {
            return;
        }
        ButtonClicked = true;

        UICanvasGroup.alpha = 0;

        var action = TweenAction.addTweenAction(gameObject, delegate (float value)
        {
            UICanvasGroup.alpha = value;
        }, new Vector2(1, 0), 0.3f, null).ignoreTimeScale(true);

        // The object is destroyed only after the fade-out tween finishes.
        action.onFinish += delegate
        {
            Destroy(gameObject);
        };
    }

    public static NotEnoughKeyPopupController ShowPopup(Transform parent)
    {
        var existingController = FindObjectOfType<NotEnoughKeyPopupController>();

        // Returns null while any instance exists, so callers must expect null.
        if (existingController != null)
        {
            return null;
        }

        var NotEnoughKeyPopup = Resources.Load<NotEnoughKeyPopupController>("Not Enough Key");
        return Instantiate<NotEnoughKeyPopupController>(NotEnoughKeyPopup, parent, false);
    }

    public static NotEnoughKeyPopupController ShowPopup()
    {
        // Uses the upper canvas as the parent.
        return ShowPopup(UniGOFunc.upperCanvas().transform);
    }
}
