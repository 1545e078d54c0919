/*
 * Toggles the item panel between shown and hidden by setting the panel Animator's "show" flag, and
 * stores the choice in PlayerPrefs so the panel opens in the same state next time. Start restores
 * the saved state by first placing the panel at a fixed x position and then setting the flag.
 */
using UnityEngine;

public class ItemPanelButton : MonoBehaviour
{
    public ItemPanelController panel;
    private Animator anim;
    private string panelKey = "panel";
    // Start is called before the first frame update
    void Start()
    {
        anim = panel.GetComponent<Animator>();
        if (isShow())
        {
            initShowPanel();
        }
        else
        {
            initHidePanel();
        }
    }

    public void switchPanel()
    {
        if (isShow())
        {
            hidePanel();
        }
        else
        {
            showPanel();
        }
    }

    public void showPanel()
    {
        // Runs before the Animator flag turns true, because ItemPanelController.showPanel only
        // reactivates the children while "show" is still false.
        panel.showPanel(true);
        anim.SetBool("show", true);
        setShow(true);
    }

    public void hidePanel()
    {
        anim.SetBool("show", false);
        setShow(false);
    }

    public void initShowPanel()
    {
        panel.transform.position = new Vector3(-346.2f,panel.transform.position.y,panel.transform.position.z);
        anim.SetBool("show", true);
        panel.showPanel(true);
        setShow(true);
    }

    public void initHidePanel()
    {
        panel.transform.position = new Vector3(126.4f,panel.transform.position.y,panel.transform.position.z);
        anim.SetBool("show", false);
        panel.showPanel(false);
    }

    private bool isShow()
    {
        // A missing key counts as shown.
        return PlayerPrefs.GetInt(panelKey, 1) == 1;
    }

    private void setShow(bool show)
    {
        PlayerPrefs.SetInt(panelKey, show ? 1 : 0);
        PlayerPrefs.Save();
    }
}
