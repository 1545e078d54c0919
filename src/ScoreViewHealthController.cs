/*
 * Shows health as an image fill and plays a damage animation whenever the value drops. A value of
 * exactly zero can refill to full after a realtime delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreViewHealthController : MonoBehaviour
{
    public float refillDelay;
    public Image topImage;
    public Animator damage;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void setHealth(float percentage)
    {
        // Cancels any pending refill, so a new value set during the delay is not overwritten.
        StopAllCoroutines();
        if (topImage.fillAmount > percentage)
        {
            damage.SetTrigger("damage");
        }
        topImage.fillAmount = percentage;
        // A negative refillDelay turns the refill off; for example, a delay of 1 sets the fill
        // from 0 back to 1 one real second later.
        if(refillDelay >= 0 && percentage == 0)
        {
            StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
            {
                topImage.fillAmount = 1;
            }, refillDelay));
        }
    }
}
