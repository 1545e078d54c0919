using UnityEngine;

/// <summary>
/// Opens and closes a popup. show activates it and plays its Animator ("show" set true) or
/// Animation; hide leaves it inactive, so the popup's own OnDisable runs at once.
/// </summary>
public class Popup : MonoBehaviour
{
    public void show()
    {
        gameObject.SetActive(true);
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("show", true);
        }
        Animation animation = GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play();
        }
    }

    public void hide()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("show", false);
        }
        gameObject.SetActive(false);
    }
}
