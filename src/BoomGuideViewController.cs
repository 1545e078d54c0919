using UnityEngine;

/// <summary>
/// Placeholder view behaviour.
/// </summary>
public class BoomGuideViewController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
