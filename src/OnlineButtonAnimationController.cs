/*
 * A Spine animation that serves as a template. Play clones this object under the same parent at
 * the same position, sets the clone's direction and activates it, then returns duration so the
 * caller knows when to play the next one. Each clone mirrors itself horizontally in Start
 * according to Left, and clears its trails.
 */
using UnityEngine;
using Spine.Unity;
public class OnlineButtonAnimationController : MonoBehaviour
{
    public Transform FlipTransform;

    SkeletonAnimation _SkeletonAnimation;
    /// <summary>
    /// Lazily finds the first SkeletonAnimation among the children, including inactive ones, and
    /// caches it.
    /// </summary>
    SkeletonAnimation SkeletonAnimation
    {
        get
        {
            if (_SkeletonAnimation == null)
            {
                _SkeletonAnimation = GetComponentInChildren<SkeletonAnimation>(true);
            }
            return _SkeletonAnimation;
        }
    }

    public float duration = 1f;

    /// <summary>
    /// Play sets this on the clone before activating it, so the clone's Start reads the new
    /// direction.
    /// </summary>
    [System.NonSerialized]
    public bool Left = true;

    // Start is called before the first frame update
    void Start()
    {
        // Left keeps the x scale positive; right makes it negative, mirroring the whole object.
        transform.localScale = new Vector3((Left?1:-1)*Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

        ClearTrail();
    }

    public float Play(bool Left)
    {
        var animation = Instantiate(this, transform.parent,false);
        animation.transform.position = transform.position;
        animation.Left = Left;
        animation.gameObject.SetActive(true);

        return duration;
    }

    public void ClearTrail ()
    {
        var trails = GetComponentsInChildren<TrailRenderer>(true);
        foreach (var trail in trails)
        {
            trail.Clear();
        }
    }

    public void StopAnimation()
    {
        // A time scale of 0 freezes the Spine animation in place; ResumeAnimation restores normal
        // speed with 1.
        SkeletonAnimation.timeScale = 0;
    }

    public void ResumeAnimation()
    {
        SkeletonAnimation.timeScale = 1f;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
