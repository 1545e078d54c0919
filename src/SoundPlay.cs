/*
 * Plays a Resources audio clip by name, once, on the shared sound controller's source.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour {

	void Start () {

	}

    public void PlaySound(string name)
    {
        SoundController.i.AudioSource.PlayOneShot(Resources.Load<AudioClip>(name));
    }
}
