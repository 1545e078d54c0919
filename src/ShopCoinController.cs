/*
 * Runs the shop window: tabbed panels, coin-pack purchases, and crediting the bought coins.
 * Showing it refreshes coin displays and selects a tab. Touching a pack starts
 * GlobalFunction.purchase, and its success callback applies the first-purchase bonus, marks the
 * pack bought, refreshes badges and prices, and credits coins. While the window is enabled, ads
 * are hidden unless ads were removed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class ShopCoinController : MonoBehaviour
{
	//listin on button click to call callback
    public Transform coinIcon;
    public CollectedCoinController collectedCoinSimulate;

    TextValueCountTo valueCount;
    [System.NonSerialized]
    public bool changedWeapon;
    ShopCoinFirstBuyController firstbuyController;
    public ShopCoinPriceUpdate priceUpdate;
    public AudioSource audioSource;
    public Transform[] Panels;
    public Button[] Tabs;
    public AudioClip MuaVang;
    /// <summary>
    /// The item-purchase sound is static. It is loaded from Resources on first use and shared by
    /// all instances.
    /// </summary>
    static AudioClip MuaVatPhamAudio;

    public UnityEvent onCoinAdd = new UnityEvent();
    private Transform lastTouchButton;
    private float lastShowTime;

	// Use this for initialization
	void Start () {
        firstbuyController = GetComponent<ShopCoinFirstBuyController>();
        priceUpdate = GetComponentInChildren<ShopCoinPriceUpdate>(true);
        collectedCoinSimulate.gameObject.SetActive(false);
    }
    public static void ItemBuySound()
    {
        if (MuaVatPhamAudio == null)
        {
            MuaVatPhamAudio = Resources.Load<AudioClip>("mua vat pham");
        }
        SoundController.i.AudioSource.PlayOneShot(MuaVatPhamAudio);
    }
    public void BuyCoinSound()
    {
        SoundController.i.AudioSource.PlayOneShot(MuaVang);
    }

    public void TouchButton(Transform data)
    {
        // The pack is identified by its sibling index. The same index selects
        // coinsInformation.items and is the purchase id.
        lastTouchButton = data.transform;
        UnityEvent onBought = new UnityEvent();
        onBought.AddListener(delegate
        {
            // The callback reads lastTouchButton when it runs, so it uses whichever button was
            // touched last at that moment.
            var firstTimeBought = !ShopCoinFirstBuyController.isIDHadBought(lastTouchButton.GetSiblingIndex());

            var ShopCoinItem = ShopCoinPref.coinsInformation.items[lastTouchButton.GetSiblingIndex()];
            var numberOfCoin = ShopCoinItem.coin;
            var numberFreeCoin = ShopCoinItem.freecoin;
            if (!ShopCoinFirstBuyController.isIDHadBought(lastTouchButton.GetSiblingIndex()))
            {
                // On a pack's first purchase the bonus equals the base amount. For example, the
                // 3500 pack credits 7000 coins.
                numberFreeCoin = numberOfCoin;
            }
            
            if (firstTimeBought)
            {
                ShopCoinFirstBuyController.setIDHadBought(lastTouchButton.GetSiblingIndex());
            }
            // The badges and price texts are refreshed after the pack is marked bought, so the
            // first-time bonus is no longer shown.
            firstbuyController.UpdateView();
            priceUpdate.UpdatePrice();
            audioSource.Play();

            addCoin(numberOfCoin+numberFreeCoin);
        });
        // onBought runs only when the purchase callback invokes it.
        GlobalFunction.purchase(data.transform.GetSiblingIndex(), onBought);
    }
    public void addCoin(int numberOfCoin)
    {
        // The coins are saved first. The coin displays read the saved total when they animate.
        GamePref.addCoin(numberOfCoin);
        var rs = ArchievementList.instance.addBuyCoinsAchievement(1);
        var coinController = FindObjectOfType(typeof(CoinController)) as CoinController;
        if (coinController != null)
        {
            coinController.updateUI();
        }
        // All CoinControllers are updated, and onCoinAdd is raised after that.
        CoinController.UpdateUIAll();
        onCoinAdd.Invoke();


        var cc = Instantiate(collectedCoinSimulate.transform,transform,false).GetComponent<CollectedCoinController>();
        var from = lastTouchButton.Find ("Preview");
    }

    public void close()
    {
        float showDif = Time.realtimeSinceStartup - lastShowTime;
        // A close within half a second of the last show is ignored.
        if (showDif < 0.5f)
        {
            return;
        }
        this.gameObject.SetActive(false);
        if (changedWeapon)
        {
            // If a weapon was changed while the shop was open, the current scene is reset on close
            // and the flag is cleared.
            SceneManager.resetCurrentScene();
            changedWeapon = false;
        }
    }

    //id : 0 is weapon
    //     1 is coin
    //     3 is Armor
    public void show(int id = 1)
    {
        CoinController.UpdateUIAll();
        // Moving to the last sibling draws the shop above its siblings.
        transform.SetAsLastSibling();
        gameObject.SetActive(false);
        // Disabling and then enabling runs OnDisable and OnEnable again even if the shop was
        // already open, which repeats the ad toggling.
        gameObject.SetActive(true);

        // Panels and Tabs are paired by index, so Tabs needs at least as many entries as Panels.
        // The selected tab is made non-interactable.
        for (int i = 0; i < Panels.Length; i++)
        {
           
            if (i == id)
            {
                Panels[i].gameObject.SetActive(true);

                Tabs[i].interactable=false;
            }
            else
            {
                Panels[i].gameObject.SetActive(false);

                Tabs[i].interactable = true;
            }
        }
        lastShowTime = Time.realtimeSinceStartup;
    }

    void OnEnable()
    {
        // Ads are hidden while the shop is visible and shown again on disable, unless ads were
        // removed.
        if (!RemoveAdsPref.IsAdRemoved())
            GlobalFunction.showAds(false);
    }
    void OnDisable()
    {
        if (!RemoveAdsPref.IsAdRemoved())
            GlobalFunction.showAds(true);
    }


    /// <summary>
    /// Selects a tab like show does, but without refreshing coins, reordering or re-enabling the
    /// window.
    /// </summary>
    public void switchTab(int id = 1)
    {

        for (int i = 0; i < Panels.Length; i++)
        {

            if (i == id)
            {
                Panels[i].gameObject.SetActive(true);

                Tabs[i].interactable = false;
            }
            else
            {
                Panels[i].gameObject.SetActive(false);

                Tabs[i].interactable = true;
            }
        }
    }
}
