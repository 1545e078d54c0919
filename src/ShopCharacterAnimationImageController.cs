using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the idle animation and, after a random delay, the skill animation once, then loops back.
/// </summary>
public class ShopCharacterAnimationImageController : MonoBehaviour {

    public Transform MainGrapic;
    public SkeletonGraphic SkeletonGraphic;
    public string IdleKey = "iddle";
    public string SkillKey = "skill";
    public float SkillTime;
    public Vector2 SkillDelayTime = new Vector2(2, 7);

    // Start is called before the first frame update
    void Start() {}
    private void OnEnable() {
        // Each enable starts a fresh cycle. Unity stops coroutines when the object is disabled, but
        // not when only this component is, so the old cycle is stopped here.
        StopAllCoroutines();
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }

    private void Update() {
        // Hides the graphic once it has moved more than 500 units sideways from the origin.
        MainGrapic.gameObject.SetActive(Mathf.Abs(transform.position.x) < 500);
    }

    private IEnumerator PlaySkill(float delay) {
        yield return new WaitForSecondsRealtime(delay);

        Spine.TrackEntry SkillTrack = SkeletonGraphic.AnimationState.SetAnimation(0, SkillKey, false);
        // A SkillTime of zero or less means wait for the skill clip's own length.
        yield return new WaitForSecondsRealtime(SkillTime <= 0 ? SkeletonGraphic.Skeleton.data.FindAnimation(SkillKey).duration : SkillTime);

        Spine.TrackEntry IdleTrack = SkeletonGraphic.AnimationState.SetAnimation(0, IdleKey, true);
        // Starts the next cycle, using a new random delay between SkillDelayTime.x and
        // SkillDelayTime.y.
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }
}
