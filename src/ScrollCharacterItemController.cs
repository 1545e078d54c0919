/*
 * One entry in the character selection scroll list, tied to an armor by its position among its
 * siblings. It shows the lock, name and VIP icon from ShopArmorList and drives the animator's
 * "selected" flag. It toggles the two player marks, and in Start places that armor's online avatar
 * prefab inside the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollCharacterItemController : MonoBehaviour
{
    /// <summary>
    /// equal sibling index
    /// </summary>
    public int ArmorID;
    public RectTransform icon;
    public Text CharacterName;
    public Transform playerLeftMark;
    public Transform playerRightMark;

    public Transform LockTransform;

    public Animator anim;

    public Transform VIPIcon;
    // Use this for initialization
    void Awake()
    {
        // Both player marks start hidden until a player selects this entry.
        playerLeftMark.gameObject.SetActive(false);
        playerRightMark.gameObject.SetActive(false);
        UpdateUI();
    }


    void Start()
    {
        // ArmorID is only filled in Start, so UpdateUI reads the sibling index directly and works
        // from Awake.
        ArmorID = transform.GetSiblingIndex();
        // Loads "Online Avatar N" from Resources, e.g. the third child loads "Online Avatar 2".
        var online = Instantiate(Resources.Load<OnlineCharacterSpineAvatarController>("Online Avatar " + ArmorID), icon, false);
    }
    
    public void UpdateUI()
    {
        ShopArmorList.Armor armor = ShopArmorList.armors[transform.GetSiblingIndex()];
        // The lock stays visible until the armor is bought.
        LockTransform.gameObject.SetActive(!armor.isHasBought());
        CharacterName.text = armor.name;
        VIPIcon.gameObject.SetActive(armor.isVIP);
    }

    public void Active(bool active)
    {
        anim.SetBool("selected", active);
    }

    public void ButtonClicked()
    {
    }

    public void ActivePlayer1(bool active)
    {
        playerLeftMark.gameObject.SetActive(active);
    }

    public void ActivePlayer2(bool active)
    {
        playerRightMark.gameObject.SetActive(active);
    }
}
