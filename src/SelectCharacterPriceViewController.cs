/*
 * Tracks the armor ID last passed to SetView. The starting value of -1 means the first real ID
 * always counts as a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterPriceViewController : MonoBehaviour {

    private int LastArmorID = -1;

    // Use this for initialization
    void Start () {
		
	}
	
	public void SetView (int ArmorID) {
        if (LastArmorID != ArmorID) {
            LastArmorID = ArmorID;

        }
    }
}
