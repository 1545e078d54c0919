/*
 * An empty MonoBehaviour: it holds no fields, and its Start does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnlineCountdownScoreViewController : MonoBehaviour
{
    void Start()
    {

    }
}
