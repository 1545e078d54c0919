/*
 * Empty component with no behavior of its own.
 */
using UnityEngine;

public class ShopChestController : MonoBehaviour
{
    public ShopChestController()
    {
        
    }

    void Start()
    {

    }
}
