/*
 * Keeps one background-music player alive across scenes. It is created on first access from the
 * "Background Music" prefab under Resources. EnableSound and VolumeDown each store a flag and call
 * UpdateSound. UpdateSound fades the music source toward a target volume over 0.3 seconds. On
 * every tween step it sets the gameplay source to one minus the music volume, so the two sources
 * always cross-fade.
 */
using UnityEngine;

public class BackgroundAudioController : MonoBehaviour {

    public AudioSource AudioSource;
    public AudioSource GameplayAudioSource;

    private static BackgroundAudioController _i;
    private bool isVolumeDown;

    private TweenAction TweenAction;

    private bool Enable = true;

    /// <summary>
    /// Lazy accessor: the first read calls Init, and later reads return the same instance because
    /// Init only instantiates while _i is null.
    /// </summary>
    public static BackgroundAudioController i
    {
        get {
            if (_i == null)
            {
                Init();
            }
            return _i;
        }
    }

    public static void Init()
    {
        if (_i == null)
        {
            _i = Instantiate(Resources.Load<BackgroundAudioController>("Background Music"),null);
            DontDestroyOnLoad(_i.gameObject);
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
    public void EnableSound(bool Enable)
    {
        this.Enable = Enable;
        UpdateSound();
    }

    public void VolumeDown(bool VolumeDown)
    {
        isVolumeDown = VolumeDown;
        UpdateSound();
    }

    private void UpdateSound()
    {
        // Removes any fade still running, so two tweens never write the volume at the same time.
        if (TweenAction != null)
        {
            Destroy(TweenAction);
        }
        // Sound disabled gives 0 whatever isVolumeDown is; enabled gives 0.3 when turned down,
        // otherwise 1.
        float volumeTo = 1f;
        if (Enable)
        {
            if (isVolumeDown)
            {
                volumeTo = .3f;
            }
            else
            {
                volumeTo = 1f;
            }
        }
        else {
            volumeTo = 0f;
        }

        // The start volume is captured once, so the lerp runs from it. Example: from 1 toward 0.3
        // at tween value 0.5 gives music 0.65 and gameplay 0.35.
        float currentVolume = AudioSource.volume;
        TweenAction = global::TweenAction.addTweenAction(gameObject, (value) => {
            AudioSource.volume = Mathf.Lerp(currentVolume, volumeTo, value);
            GameplayAudioSource.volume = 1 - AudioSource.volume;
        }, new Vector2(0, 1), 0.3f, null).ignoreTimeScale(true);
    }
}
