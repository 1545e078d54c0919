/*
 * Tracks a character's health and shows it by scaling the "Top" child horizontally. When
 * lowHealthAlert is set, it loops a heartbeat clip at low health. Every change fires
 * onHealthChange, and reaching zero fires onDie once, after which further changes are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class HealthController : MonoBehaviour {

    public float maximumHealth;
    [NonSerialized]
    public float currentHealth;
    public HealthChange onHealthChange = new HealthChange();
    public UnityEvent onDie = new UnityEvent();
    RectTransform healthTop;
    private AudioSource audioSource;
    public bool lowHealthAlert = false;
    private AudioClip lowHealth50;
    private AudioClip lowHealth25;
    private bool haveDied = false;

    void Awake() {
        audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.volume = 1;

        lowHealth50 = Resources.Load<AudioClip>("tim dap 50");
        lowHealth25 = Resources.Load<AudioClip>("tim dap 25");
        // Current health starts at the serialized maximum; setMaximumHealth can reset both later.
        currentHealth = maximumHealth;
        healthTop = this.transform.Find("Top").GetComponent<RectTransform>();
        updateUI();
    }

    public void addHealth(float value) {
        if (haveDied) return;
        if (onDie == null && currentHealth > 0) return;
        currentHealth += value;
        // With a maximum of 100 and 30 left, adding -50 clamps to 0 and marks the character as
        // dead.
        currentHealth = Mathf.Clamp(currentHealth, 0, maximumHealth);
        if (currentHealth <= 0) {
            haveDied = true;
        }
        updateUI();
        UpdateHealthSound();
        onHealthChange.Invoke(currentHealth, maximumHealth);
        if (currentHealth <= 0) {
            onDie.Invoke();
            // onDie is cleared after firing, so death listeners run only once.
            onDie = null;
        }
    }

    public void updateUI() {
        // The bar scales by the health ratio, e.g. 25 of 100 gives x = 0.25.
        healthTop.localScale = new Vector2(currentHealth / maximumHealth, 1);
    }

    public void UpdateHealthSound() {
        if (!lowHealthAlert) return;
        try {
            // Below 25 % the faster clip plays, below 55 % the slower one, and otherwise the sound
            // stops; a clip restarts only when the selection changes.
            if (currentHealth <= 0) {
                if (audioSource.clip != null) {
                    audioSource.Stop();
                    audioSource.clip = null;
                }
            } else if (currentHealth / maximumHealth < 0.25f) {
                if (audioSource.clip != lowHealth25) {
                    audioSource.Stop();
                    audioSource.time = 0;
                    audioSource.clip = lowHealth25;
                    audioSource.Play();
                }
            } else if (currentHealth / maximumHealth < 0.55f) {
                if (audioSource.clip != lowHealth50) {
                    audioSource.Stop();
                    audioSource.time = 0;
                    audioSource.clip = lowHealth50;
                    audioSource.Play();
                }
            } else if (audioSource.clip != null) {
                audioSource.Stop();
                audioSource.clip = null;
            }
        } catch { }
    }

    /// <summary>
    /// Refills health and the bar but fires no event and does not clear the dead flag.
    /// </summary>
    public void setMaximumHealth(float maximumHealth) {
        this.maximumHealth = maximumHealth;
        currentHealth = maximumHealth;
        updateUI();
    }

    [Serializable]
    public class HealthChange : UnityEvent<float, float> { };
}
