/*
 * Toggles game sound on click and shows the matching sprite; the choice is saved under the "sound"
 * key, defaults to on, and is applied through AudioListener.volume.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SoundButtonController : MonoBehaviour
{
    public Sprite soundOn;
    public Sprite soundOff;
    private static string soundKey = "sound";
    private Image buttonImage;

    private void Awake()
    {
        this.buttonImage = this.GetComponent<Image>();
        this.GetComponent<Button>().onClick.AddListener(this.clicked);
        // Reading the setting also applies it, so this call restores the saved volume when the
        // button wakes.
        this.updateUI();
    }

    private void clicked()
    {
        SoundButtonController.enableSound(!SoundButtonController.isSoundEnable());
        this.updateUI();
    }

    private void updateUI()
    {
        this.buttonImage.sprite = SoundButtonController.isSoundEnable() ? this.soundOn : this.soundOff;
    }

    public static void enableSound(bool enable)
    {
        PlayerPrefs.SetInt(SoundButtonController.soundKey, enable ? 1 : 0);
        PlayerPrefs.Save();
        SoundButtonController._enableAudio(enable);
    }

    public static bool isSoundEnable()
    {
        // Every read sets the global volume to 1 or 0 as a side effect.
        bool enable = PlayerPrefs.GetInt(SoundButtonController.soundKey, 1) == 1;
        SoundButtonController._enableAudio(enable);
        return enable;
    }

    private static void _enableAudio(bool enable)
    {
        AudioListener.volume = enable ? 1 : 0;
    }
}
