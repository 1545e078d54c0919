using UnityEngine;

/// <summary>
/// Base of the components that report an object's contacts to listeners.
/// </summary>
public abstract class ColliderCallbackInterface : MonoBehaviour {
}
