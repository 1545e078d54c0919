// Stands in for Unity's animation components: Animator, legacy Animation and AnimationState.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>A bone of an avatar's skeleton.</summary>
    [Serializable]
    public struct SkeletonBone
    {
        public string name;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        /// <summary>
        /// IsName here only compares with the exact string last passed to Play on that layer. Unity
        /// also matches the state's full path that includes the layer name.
        /// </summary>
        public bool IsName(string name) { return m_Name == name; }
    }

    /// <summary>Keeps what was set: bools and triggers (a set trigger reads true through GetBool
    /// until reset), ints, floats, and the state last played on each layer.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        [NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<int, string> m_States = new Dictionary<int, string>();

        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// Nothing here consumes a set trigger. In Unity, a transition that uses a trigger resets
        /// it.
        /// </summary>
        public void SetTrigger(string name) { m_Bools[name] = true; }
        public void ResetTrigger(string name) { m_Bools[name] = false; }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) { return m_Ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }

        public void Play(string stateName) { Play(stateName, -1); }

        public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity)
        {
            // normalizedTime is ignored, and any layer below 0 is stored as layer 0. With layer
            // -1, Unity plays the first state of that name on any layer.
            m_States[Math.Max(layer, 0)] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_States.TryGetValue(layerIndex, out string s) ? s : null };
        }
    }

    /// <summary>A clip of an Animation under a name. Only the name and clip are serialized; the
    /// play settings are runtime values, as in Unity.</summary>
    [Serializable]
    public class AnimationState
    {
        [SerializeField] internal string m_Name;
        [SerializeField] internal AnimationClip m_Clip;

        [NonSerialized] public bool enabled;
        [NonSerialized] public float time;
        [NonSerialized] public float speed = 1f;
        [NonSerialized] public float weight = 1f;
        [NonSerialized] public int layer;
        [NonSerialized] public WrapMode wrapMode = WrapMode.Default;

        public string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public AnimationClip clip => m_Clip;
        public float length => m_Clip != null ? m_Clip.length : 0f;

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    /// <summary>Legacy animation. Each frame an enabled Animation advances its playing states by
    /// Time.deltaTime * speed; a Once/Default state (wrap mode from the clip when the state has
    /// none) stops and rewinds at its clip's end, then a state queued with CompleteOthers plays
    /// once no other state plays. Sample poses nothing.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        [SerializeField] internal List<AnimationState> m_States = new List<AnimationState>();
        [NonSerialized] readonly List<(string name, PlayMode mode)> m_Queue = new List<(string, PlayMode)>();

        public AnimationState this[string name] => m_States.FirstOrDefault(s => s.name == name);

        public bool isPlaying => m_States.Any(s => s.enabled);

        public IEnumerator GetEnumerator() { return m_States.ToList().GetEnumerator(); }

        public int GetClipCount() { return m_States.Count; }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = this[newName];
            if (state == null)
            {
                state = new AnimationState { m_Name = newName };
                m_States.Add(state);
            }
            state.m_Clip = clip;
        }

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in m_States)
                if (other != state && other.enabled && (mode == PlayMode.StopAll || other.layer == state.layer))
                    StopState(other);
            state.enabled = true;
            Track();
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// The fade length is ignored and the state plays at once. Unity blends it in over
        /// fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }

        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
            else m_Queue.Add((animation, mode));
            Track();
            // This returns the named state itself. Unity's PlayQueued plays and returns a new
            // duplicate of that state.
            return state;
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States) StopState(state);
            m_Queue.Clear();
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null) StopState(state);
        }

        static void StopState(AnimationState state)
        {
            state.enabled = false;
            state.time = 0f;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        /// <summary>Would pose the object at the states' current times; the stand-in has no curves.</summary>
        public void Sample() { }

        static void Track()
        {
            Engine.AfterFrame -= Step;
            Engine.AfterFrame += Step;
        }

        static void Step()
        {
            foreach (Animation animation in FindObjectsOfType<Animation>())
                if (animation.enabled) animation.Advance(Time.deltaTime);
        }

        void Advance(float deltaTime)
        {
            foreach (AnimationState state in m_States.Where(s => s.enabled).ToList())
            {
                state.time += deltaTime * state.speed;
                WrapMode wrap = state.wrapMode == WrapMode.Default && state.clip != null ? state.clip.wrapMode : state.wrapMode;
                bool once = wrap == WrapMode.Default || wrap == WrapMode.Once;
                if (once && state.speed > 0f && state.time >= state.length) StopState(state);
            }
            if (m_Queue.Count > 0 && !isPlaying)
            {
                var next = m_Queue[0];
                m_Queue.RemoveAt(0);
                Play(next.name, next.mode);
            }
        }
    }
}
