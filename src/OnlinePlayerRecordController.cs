/*
 * Shows the player's online record and which currency panel fits VIP status. Start asks for
 * records through a callback. A non-null immediate return is shown at once, and the callback's
 * result is applied at the end of that frame, so the later data replaces the first. Each shown
 * record is also saved through FOnPlayerRecord.saveRecord. The VIP panel is the opposite of the
 * normal panel. That choice is refreshed on Start, on every enable and whenever the VIP status
 * event fires, with the handler removed in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OnlinePlayerRecordController : MonoBehaviour
{
    public Text win;
    public Text draw;
    public Text lose;
    public Text mwin;
    public Text win_ratio;
    public Text kills;
    public Text headshot;
    public Text survival_score;
    public Text countdown_score;
    public Transform NormalCurrency;
    public Transform VIPCurrency;

    Action onVipStatusChanged;

    // Start is called before the first frame update
    void Start()
    {
        // A non-null return is drawn immediately; the callback can still arrive later with newer
        // data.
        var _records = FOnPlayerRecord.requestPlayerRecord((records) =>
        {
            StartCoroutine(_setRecord(records));
        });
        if(_records != null)
        {
            setRecord(_records);
        }
        NormalCurrency.gameObject.SetActive(!GamePref.isVipMember.getValue());
        VIPCurrency.gameObject.SetActive(!NormalCurrency.gameObject.activeInHierarchy);
        // The handler is removed in OnDestroy.
        GamePref.OnVipMemberStatusChanged += onVipStatusChanged = () =>
        {
            // The event can outlive this scene's objects, so the handler checks that this
            // component and both panels still exist before using them.
            if (this != null && NormalCurrency != null && VIPCurrency != null)
            {
                NormalCurrency.gameObject.SetActive(!GamePref.isVipMember.getValue());
                // VIP currency shows exactly when the normal panel is not active in the hierarchy.
                VIPCurrency.gameObject.SetActive(!NormalCurrency.gameObject.activeInHierarchy);
            }
        };
    }
    void OnDestroy()
    {
        GamePref.OnVipMemberStatusChanged -= onVipStatusChanged;
    }
    private void OnEnable()
    {
        NormalCurrency.gameObject.SetActive(!GamePref.isVipMember.getValue());
        VIPCurrency.gameObject.SetActive(!NormalCurrency.gameObject.activeInHierarchy);
    }
    IEnumerator _setRecord(FOnPlayerRecord.Records records)
    {
        yield return new WaitForEndOfFrame();
        setRecord(records);
    }
    public void setRecord(FOnPlayerRecord.Records records)
    {
        FOnPlayerRecord.saveRecord(records);
        win.text = records.win.ToString();
        draw.text = records.draw.ToString();
        lose.text = records.lose.ToString();
        mwin.text = records.mwin.ToString();

        // Draws are left out of the ratio: 6 wins and 2 losses give 0.75, shown as "75%". With no
        // wins and no losses, 0/0 in float is NaN, which is shown as 0%.
        float ratio = ((float)records.win / (records.win + records.lose));
        if (Single.IsNaN(ratio))
        {
            ratio = 0;
        }
        win_ratio.text = Mathf.RoundToInt(ratio * 100) + "%";

        kills.text = records.kills.ToString();
        headshot.text = records.headshot.ToString();
        // Best survival time is stored in seconds and formatted through
        // CountdownController.secondsToString.
        survival_score.text = CountdownController.secondsToString(records.best_survival_time);
        countdown_score.text = records.best_countdown_score.ToString();
    }
}
