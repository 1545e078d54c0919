/*
 * Mode-selection panel. Countdown records mode 1 and Survival records mode 0 in
 * OnlineLoadingCommunicate, and each then hides this panel and shows the bet panel. Whenever the
 * panel becomes active it refreshes the online player count for each mode.
 */
using UnityEngine;
using socketplugin;
using UnityEngine.UI;

public class OnlineSelectModeController : MonoBehaviour
{
    
    public OnlineSelectBetController selectBetView;
    public Text countdownNumber;
    public Text survivalNumber;

    // Use this for initialization
    void Start()
    {
        
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public void Countdown()
    {
        OnlineLoadingCommunicate.mode = 1;
        hide();
        selectBetView.show();
    }

    public void Survival()
    {
        OnlineLoadingCommunicate.mode = 0;
        hide();
        selectBetView.show();
    }

    private void OnEnable()
    {
        // Counts are written only when both labels are assigned and a login result exists;
        // otherwise the labels keep their previous text.
        if(countdownNumber==null || survivalNumber==null || OnlineLoginUIController.successInfo == null)
        {
            return;
        }

        countdownNumber.text = GameLanguage.getText("OnlinePeopleCount") + " " + ShareNetWork.timesmodenumberonline + "";
        survivalNumber.text = GameLanguage.getText("OnlinePeopleCount") + " " + ShareNetWork.survalmodenumberonline + "";
    }
}
