using UnityEngine;

public class ArmorUpdateRegister : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
