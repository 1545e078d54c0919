/*
 * Lazily creates one persistent "Sound Controller" object with an AudioSource that does not play
 * on awake, reachable through the static i property.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource AudioSource;

    private static SoundController _i;

    void Start()
    {
    }

    public static SoundController i
    {
        get
        {
            if (_i == null)
            {
                InitSound();
            }

            return _i;
        }
    }

    public static void InitSound()
    {
        if (_i == null)
        {
            GameObject go = new GameObject("Sound Controller");
            _i = go.AddComponent<SoundController>();
            // Kept across scene loads, so the singleton lasts for the whole session.
            DontDestroyOnLoad(_i.gameObject);
            _i.AudioSource = _i.gameObject.AddComponent<AudioSource>();
            _i.AudioSource.playOnAwake = false;
        }
    }
}
