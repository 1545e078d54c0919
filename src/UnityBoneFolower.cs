using UnityEngine;

public class UnityBoneFolower : MonoBehaviour
{
    /// <summary>
    /// Holds a bone reference but has no behaviour of its own.
    /// </summary>
    public SkeletonBone SkeletonBone;

    // Start is called before the first frame update
    void Start()
    {

    }
}
