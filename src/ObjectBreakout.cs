using UnityEngine;

/// <summary>
/// Marks a part of the character that is switched on when it dies.
/// </summary>
public class ObjectBreakout : MonoBehaviour {
}
