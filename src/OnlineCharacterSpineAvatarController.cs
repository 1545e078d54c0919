/*
 * Loops a Spine avatar between idle and a skill animation on track 0. After a random wait in the
 * SkillDelayTime range (2 to 7 seconds by default), the skill plays once, then idle resumes. A
 * fresh delay is then drawn and the coroutine restarts itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineCharacterSpineAvatarController : MonoBehaviour
{
    public Spine.Unity.SkeletonGraphic SkeletonGraphic;
    public float SkillTime;
    public Vector2 SkillDelayTime = new Vector2(2, 7);

    public string IdleKey = "iddle";
    public string SkillKey = "skill";

    // Start is called before the first frame update
    void Start()
    {
        var IdleTrack = SkeletonGraphic.AnimationState.SetAnimation(0, IdleKey, true);
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }

    IEnumerator PlaySkill(float delay)
    {
        yield return new WaitForSeconds(delay);
        var SkillTrack = SkeletonGraphic.AnimationState.SetAnimation(0, SkillKey, false);
        // A SkillTime of zero or less means wait for the skill animation's own length; a positive
        // value overrides it.
        yield return new WaitForSeconds(SkillTime <= 0 ? SkeletonGraphic.Skeleton.data.FindAnimation(SkillKey).duration : SkillTime);
        var IdleTrack = SkeletonGraphic.AnimationState.SetAnimation(0, IdleKey, true);
        StartCoroutine(PlaySkill(Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }
}
