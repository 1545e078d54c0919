/*
 * Plays online-button animations one after another for as long as this object runs. Each cycle
 * picks an animation, plays it, waits for its returned duration, then starts a new coroutine for
 * the next cycle. The count field sets both the order and the facing direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineButtonAnimationSceneController : MonoBehaviour
{
    public OnlineButtonAnimationController[] StartAnimation;
    public OnlineButtonAnimationController[] RandomAnimation;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AnimationCoroutine());
    }

    private int count = 0;

    IEnumerator AnimationCoroutine()
    {
        // Each start animation plays twice, first facing left and then mirrored. Example: count 0
        // gives index 0 facing left, 1 gives index 0 mirrored, and 2 gives index 1 facing left.
        bool Flip = (count % 2) == 1;
        int index = Mathf.FloorToInt(count / 2f);
        OnlineButtonAnimationController Animation = null;
        if (index < StartAnimation.Length)
        {
            Animation = StartAnimation[index];
        }
        else
        {
            // Once the start list is used up, picks uniformly from RandomAnimation; the integer
            // Random.Range excludes its upper bound.
            Animation = RandomAnimation[Random.Range(0, RandomAnimation.Length)];
        }

        float duration = Animation.Play(!Flip);
        count++;
        yield return new WaitForSeconds(duration);

        StartCoroutine(AnimationCoroutine());
    }
}
