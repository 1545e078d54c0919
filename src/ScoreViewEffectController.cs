/*
 * Plays one-shot score-bar effects by cloning hidden template objects. Awake hides the templates.
 * Each trigger adds an active copy beside its template, so repeated triggers stack as separate
 * clones; nothing here removes them.
 */
using UnityEngine;

public class ScoreViewEffectController : MonoBehaviour
{
    public Transform die;
    public Transform health;
    public Transform superdamage;
    public Transform shield;
    public Transform freeze;

    private void Awake()
    {
        die.gameObject.SetActive(false);
        health.gameObject.SetActive(false);
        superdamage.gameObject.SetActive(false);
        shield.gameObject.SetActive(false);
        freeze.gameObject.SetActive(false);
    }

    public void triggerDie()
    {
        triggerEffect(die);
    }
    public void triggerHealth()
    {
        triggerEffect(health);
    }
    public void triggerSuperdamage()
    {
        triggerEffect(superdamage);
    }
    public void triggerShield()
    {
        triggerEffect(shield);
    }
    public void triggerFreeze()
    {
        triggerEffect(freeze);
    }

    private void triggerEffect(Transform transform)
    {
        // The copy shares the template's parent and local layout, so it appears in the template's
        // spot.
        Transform clone = Instantiate(transform, transform.parent, false);
        clone.gameObject.SetActive(true);
    }
}
