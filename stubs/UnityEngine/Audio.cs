// Stand-in for the Unity engine's audio and animation components (UnityEngine: AudioClip, AudioSource,
// AudioListener, Animator, Animation); plain, written from what src/ calls. Nothing is heard or animated:
// they keep their state, and playing lasts the clip's length in game time, so a run or a test can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;

        internal AudioClip(string InName, float InLength)
        {
            name = InName;
            length = InLength;
        }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [SerializeField] private float m_Volume = 1f;
        private float playUntil = -1f;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return playUntil >= 0f && (loop || Time.time < playUntil) && isActiveAndEnabled; }
        }

        public void Play()
        {
            if (clip == null)
            {
                playUntil = -1f;
                return;
            }
            playUntil = Time.time + clip.length;
            Debug.Log("[Audio] play " + clip.name);
        }

        public void PlayOneShot(AudioClip InClip)
        {
            if (InClip != null && !isPlaying) playUntil = Time.time + InClip.length;
        }

        public void Stop() { playUntil = -1f; }
        public void Pause() { playUntil = -1f; }

        internal override void OnEngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void OnEngineDisable() { Stop(); }
    }

    // Keeps the parameters and the last trigger and state for a test to read.
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public string LastTrigger { get; private set; }
        public string LastState { get; private set; }
        public float speed { get; set; } = 1f;

        public void SetTrigger(string InName)
        {
            Parameters[InName] = true;
            LastTrigger = InName;
        }

        public void ResetTrigger(string InName) { Parameters[InName] = false; }
        public void SetBool(string InName, bool InValue) { Parameters[InName] = InValue; }
        public void SetInteger(string InName, int InValue) { Parameters[InName] = InValue; }
        public void SetFloat(string InName, float InValue) { Parameters[InName] = InValue; }

        public bool GetBool(string InName)
        {
            object value;
            return Parameters.TryGetValue(InName, out value) && value is bool b && b;
        }

        public void Play(string InStateName) { LastState = InStateName; }
    }

    // Its time runs at its speed while its Animation plays it.
    public sealed class AnimationState
    {
        private float m_Time, m_Stamp, m_Speed = 1f;
        internal bool m_Playing;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        public float time
        {
            get { return m_Playing ? m_Time + (Time.time - m_Stamp) * m_Speed : m_Time; }
            set
            {
                m_Time = value;
                m_Stamp = Time.time;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                time = time;
                m_Speed = value;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal bool Running { get { return m_Playing && (m_Speed == 0f || clip.wrapMode == WrapMode.Loop || normalizedTime < 1f); } }

        internal void SetPlaying(bool InPlaying)
        {
            time = time;
            m_Playing = InPlaying;
        }
    }

    // Plays one clip at a time; keeps the last clip's name for a test to read.
    public sealed class Animation : Behaviour
    {
        [SerializeField] private AnimationClip m_Clip;
        public bool playAutomatically = true;
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationState playing;

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public string LastClip { get; private set; }

        public AnimationState this[string InName]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(InName, out state) && m_Clip != null && m_Clip.name == InName)
                {
                    state = new AnimationState { name = InName, clip = m_Clip };
                    states[InName] = state;
                }
                return state;
            }
        }

        public bool isPlaying { get { return playing != null && isActiveAndEnabled && playing.Running; } }

        public bool IsPlaying(string InName) { return isPlaying && playing.name == InName; }

        public bool Play() { return m_Clip != null && Play(m_Clip.name); }

        // A state already running goes on without rewinding; one that has ended starts again.
        public bool Play(string InName)
        {
            AnimationState state = this[InName];
            if (state == null) return false;
            if (playing != null && playing != state) Stop();
            if (!state.Running && state.normalizedTime >= 1f) state.time = 0f;
            state.SetPlaying(true);
            playing = state;
            LastClip = InName;
            return true;
        }

        public void Stop()
        {
            if (playing == null) return;
            playing.SetPlaying(false);
            playing.time = 0f;
            playing = null;
        }

        internal override void OnEngineEnable()
        {
            if (playAutomatically && playing == null) Play();
        }
    }
}
