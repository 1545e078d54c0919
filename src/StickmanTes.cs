/*
 * Removes the collider-fitter components from the stickman hierarchy at start and turns off
 * collisions between its own colliders. On demand, it adds joints and bodies modeled on a template
 * loaded from Resources, building them once and keeping the result.
 */
using Spine.Unity;
using UnityEngine;
public class StickmanTes : MonoBehaviour
{
    private FuncHingeJoints.JointedInformation jointInfo;
    // Start is called before the first frame update
    void Start()
    {
        BoxColliderFitter[] boxFitter = GetComponentsInChildren<BoxColliderFitter>(true);
        foreach (BoxColliderFitter box in boxFitter)
        {
            Destroy(box); 
        }    CapsuleColliderFitter[] capsuleFitter = GetComponentsInChildren<CapsuleColliderFitter>(true);
        foreach (CapsuleColliderFitter capsule in capsuleFitter)
        {
            Destroy(capsule); 
        }
        FuncHingeJoints.IgnoreColliderAll(transform);
    }

    public void applyPhysicsAnimation()
    {
        if (jointInfo == null)
        {
            Transform prefabBone = Resources.Load("JointedStickman", typeof(Transform)) as Transform;
            // Passing true makes every copied limit range include zero.
            jointInfo = FuncHingeJoints.addJointsContent(prefabBone, transform, true);
        }
    }
}
