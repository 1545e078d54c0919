using UnityEngine;

/// <summary>
/// Placeholder view behaviour.
/// </summary>
public class AimingGuideViewController : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
