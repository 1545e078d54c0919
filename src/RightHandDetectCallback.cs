/*
 * In Awake it fires onRightHand when the left-hand setting is off, then removes this component so
 * it acts only once.
 */
using UnityEngine;
using UnityEngine.Events;

public class RightHandDetectCallback : MonoBehaviour
{
    public UnityEvent onRightHand;

    void Awake()
    {
        if (!GamePref.isLeftHand())
        {
            onRightHand.Invoke();
        }
        Destroy(this);
    }

    public void Destroy(Object gameObject)
    {
        UnityEngine.Object.Destroy(gameObject);
    }
}
