/*
 * Fills one leaderboard row from a FOnTopPlayer.PlayerInformation and can animate the rank number
 * it shows with a delayed tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineTopPlayerItemController : MonoBehaviour {
    public Transform[] rankIndexs;
    public Text number;
    public Text playerName;
    public Text score;
    public Image flag;
    public Image background;
    public Sprite[] backgroundSprite;

    public int maxNameSize;

    private RectTransform _rectTransform;
    public RectTransform rectTransform { get { if (_rectTransform == null) _rectTransform = GetComponent<RectTransform>(); return _rectTransform; } }

    [System.NonSerialized]
    public FOnTopPlayer.PlayerInformation info = null;

    // Use this for initialization
    void Start() {

    }

    public void setValue(FOnTopPlayer.PlayerInformation info, int index) {
        this.info = info;
        number.text = string.Empty + (info.rank + 1);
        // Names longer than maxNameSize are cut and given three dots. With maxNameSize 10, a
        // 14-character name shows its first 10 characters plus the dots, while a 10-character name
        // is shown whole.
        playerName.text = (maxNameSize < info.name.Length) ? string.Empty + info.name.Substring(0, Mathf.Min(maxNameSize, info.name.Length)) + "..." : info.name;
        score.text = info.coin.ToString();
        flag.sprite = CountryList.getCountryByCode(info.countryCode).getFlag();
        // The row index cycles through the background sprites, so index 5 with two sprites uses
        // sprite 1.
        background.sprite = backgroundSprite[index % backgroundSprite.Length];

        foreach (var item in rankIndexs)
            item.gameObject.SetActive(false);

        // Only one rank marker stays active, and any index past the last marker reuses the last
        // one.
        rankIndexs[Mathf.Min(index, rankIndexs.Length - 1)].gameObject.SetActive(true);
    }

    public void animateRank(int rankFrom, float duration, float delay) {
        number.text = string.Empty + rankFrom;

        StartCoroutine(UniGOFunc.delayCoroutine(() => {
            // The tween runs from rankFrom + 1 to info.rank + 1, rounding each value to an
            // integer. It reads info, so setValue must have been called first.
            TweenAction ta = TweenAction.addTweenAction(gameObject, (value)=>{ number.text = string.Empty + Mathf.RoundToInt(value); }, new Vector2(rankFrom + 1, info.rank + 1), duration, null);
            ta.ignoreTimeScale(true).clampDeltaTime = 0.03f;
        }, delay));
    }
}
