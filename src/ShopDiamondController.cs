using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no behaviour; the diamond packs are driven by ShopDiamondItemController.
/// </summary>
public class ShopDiamondController : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
