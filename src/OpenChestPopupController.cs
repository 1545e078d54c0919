/*
 * Runs the chest-opening popup. Pressing open spends one stored chest, grants its coins, and rolls
 * for a random unowned armor that is bought and equipped at once. The coin display and the reward
 * sound are delayed on real time to fit the Open animation trigger. The sound lowers the
 * background music for the clip's length, and OnDestroy restores it if the popup goes first. When
 * the close animation ends, the popup destroys itself and opens the next stored chest, so several
 * chests play one after another.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OpenChestPopupController : MonoBehaviour
{
    public ShopChestList.Chest chest;
    public Image chestImage;
    public Text[] rewardedCoinTexts;
    public Image[] rewardWarriorImages;
    public Transform[] rewardedTransforms;
    public ParticleSystem ParticleSystem;
    public Transform OpenButtonTransform;
    public Transform ReceiveGiftButton;
    public AudioSource AudioSource;
    private Animator _anim;

    public Popup popup;

    /// <summary>
    /// The Animator is fetched on first use and then cached.
    /// </summary>
    Animator anim
    {
        get
        {
            if(_anim == null)
            {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    private void Awake()
    {
        // All reward panels start hidden; OpenButton reveals only one.
        foreach(Transform transform in rewardedTransforms)
        {
            transform.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        chestImage.sprite = chest.getImage();
        OpenButtonTransform.gameObject.SetActive(true);
    }

    public void OpenButton()
    {
        OpenButtonTransform.gameObject.SetActive(false);
        // Consumes one stored chest of this type. ChestFullyClosed later looks for another chest
        // type with a positive count.
        chest.addNumber(-1);
        GamePref.addCoin(chest.RewardCoin);
        // The delays use real time, so they run even at timeScale 0: coins redraw after 1.15 s and
        // the sound plays after 0.7 s.
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            CoinController.UpdateUIAll();
        }, 1.15f));
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            RewardedSound();
        }, 0.7f));


        //chance to get warrior
        ShopArmorList.Armor[] buyableArmors = ShopArmorList.armors.Where(armor => !armor.isHasBought() && armor.index != 0).ToArray();
        // Candidates exclude owned armor and the armor at index 0. The roll draws from 0 to 100
        // and wins below RewardChampion, so a value of 40 wins on draws under 40. With no
        // candidates left there is no roll, and coins are the only reward.
        bool rewardWarrior = false;
        if (buyableArmors.Length > 0 && UnityEngine.Random.Range(0f, 100f) < chest.RewardChampion)
        {
            rewardWarrior = true;
            if (buyableArmors != null && buyableArmors.Length > 0)
            {
                ShopArmorList.Armor armor = buyableArmors[UnityEngine.Random.Range(0, buyableArmors.Length)];
                armor.pref.buy();

                // Equips the won armor by its position in the full list, redraws the armor shop
                // items, and sets changedWeapon on each coin shop.
                ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armor));
                ShopArmorItemController.UpdateUIAll();
                foreach(ShopCoinController shop in FindObjectsOfType<ShopCoinController>())
                {
                    shop.changedWeapon = true;
                }

                foreach(Image image in rewardWarriorImages)
                {
                    image.sprite = armor.getImage();
                }
            }
        }
        foreach(Text text in rewardedCoinTexts)
        {
            text.text = chest.RewardCoin.ToString();
        }
        // rewardedTransforms needs at least two entries: index 1 is the armor panel and index 0 is
        // the coins-only panel.
        if (rewardWarrior)
        {
            rewardedTransforms[1].gameObject.SetActive(true);
        }
        else
        {
            rewardedTransforms[0].gameObject.SetActive(true);
        }



        anim.SetTrigger("Open");
    }

    public void OpenChestImage()
    {
        chestImage.sprite = chest.getImageOpen();
    }

    public void RewardedSound()
    {
        // Restarts the clip from the start, then keeps the background music low for the clip's
        // length.
        AudioSource.time = 0.0f;
        AudioSource.Play();
        BackgroundAudioController.i.VolumeDown(true);
        // Marks the music as lowered. Whichever of the delayed callback or OnDestroy runs first
        // restores it, and only once.
        volumeDown = true;
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            if (volumeDown)
            {
                volumeDown = false;
                BackgroundAudioController.i.VolumeDown(false);
            }
        }, AudioSource.clip.length));
    }

    bool volumeDown = false;

    void OnDestroy()
    {
        if (volumeDown)
        {
            volumeDown = false;
            BackgroundAudioController.i.VolumeDown(false);
        }
    }


    public void CloseButton()
    {
        popup.hide();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the next popup is built while this one
    /// still exists. With no argument, OpenChest picks the first chest type with a positive count.
    /// </summary>
    public void ChestFullyClosed()
    {
        Destroy(gameObject);
        OpenChest();
    }

    /// <summary>
    /// Without a chest argument it takes the first stored one; if there is none, nothing is shown.
    /// </summary>
    public static void OpenChest(ShopChestList.Chest chest = null)
    {
        if (chest == null)
            chest = ShopChestList.getAvailableChest();
        if (chest != null)
        {
            OpenChestPopupController controller = UniGOFunc.InstantiatePopup<OpenChestPopupController>("Open Chest Popup");
            controller.chest = chest;
            controller.popup.show();
            
        }
    }

    public static bool IsAvailable()
    {
        ShopChestList.Chest chest = ShopChestList.getAvailableChest();
        if (chest != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
