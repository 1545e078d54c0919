// Stands in for Unity's audio: AudioSource and AudioListener (nothing is heard).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AudioBehaviour : Behaviour { }

    /// <summary>Keeps its settings and its play position on the simulated clock.</summary>
    public class AudioSource : AudioBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool playOnAwake = true;

        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] float m_Position;
        [NonSerialized] float m_Since;

        // Seconds into the clip, not wrapped; audio runs on real time, whatever Time.timeScale is.
        float Raw => m_Position + (m_Playing && !m_Paused ? (Time.realtimeSinceStartup - m_Since) * pitch : 0f);

        bool Finished => clip == null || (!loop && Raw >= clip.length);

        public bool isPlaying => m_Playing && !m_Paused && !Finished;

        public float time
        {
            get
            {
                if (!m_Playing || clip == null || clip.length <= 0f) return m_Position;
                if (loop) return Raw % clip.length;
                return Finished ? 0f : Raw;
            }
            set
            {
                m_Position = value;
                m_Since = Time.realtimeSinceStartup;
            }
        }

        /// <summary>Plays the clip from time (0 after Stop); a playing source starts over.</summary>
        public void Play()
        {
            if (m_Playing) m_Position = 0f;
            m_Since = Time.realtimeSinceStartup;
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = m_Paused = false;
            m_Position = 0f;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Position = Raw;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Since = Time.realtimeSinceStartup;
            m_Paused = false;
        }

        /// <summary>A one-shot plays over the source's own clip and leaves isPlaying as it is.</summary>
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
        }
    }

    public class AudioListener : AudioBehaviour
    {
        public static float volume = 1f;
        public static bool pause;

        static AudioListener()
        {
            Engine.Resetting += () => { volume = 1f; pause = false; };
        }
    }
}
