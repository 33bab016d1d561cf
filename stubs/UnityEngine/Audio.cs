// Stand-in for the Unity engine's audio and animation components (UnityEngine: AudioClip, AudioSource,
// AudioListener, Animator, Animation); plain, written from what src/ calls. Nothing is heard or animated:
// they keep their state, and playing lasts the clip's length in game time, so a run or a test can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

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
        public bool playOnAwake = true;
        public float volume = 1f;
        private float playUntil = -1f;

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

        public void Stop() { playUntil = -1f; }

        internal override void OnEngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void OnEngineDisable() { Stop(); }
    }

    // Keeps the parameters and the last trigger for a test to read.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public string LastTrigger { get; private set; }

        public void SetTrigger(string InName)
        {
            parameters[InName] = true;
            LastTrigger = InName;
        }

        public void SetBool(string InName, bool InValue) { parameters[InName] = InValue; }
    }

    // Its time runs at its speed while its Animation plays it.
    public sealed class AnimationState
    {
        private float m_Time, m_Stamp, m_Speed = 1f;
        private bool m_Playing;
        internal AnimationClip m_Clip;

        private float time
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
            set
            {
                time = time;
                m_Speed = value;
            }
        }

        public float normalizedTime
        {
            get { return time / m_Clip.length; }
            set { time = value * m_Clip.length; }
        }

        // Play: a state already running goes on without rewinding; one that has ended starts again.
        internal void Play()
        {
            if (normalizedTime >= 1f && !(m_Playing && m_Speed == 0f)) time = 0f;
            time = time;
            m_Playing = true;
        }
    }

    // Plays its one clip.
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        private AnimationState state;

        public AnimationState this[string InName]
        {
            get
            {
                if (state == null && clip != null && clip.name == InName) state = new AnimationState { m_Clip = clip };
                return state;
            }
        }

        public bool Play()
        {
            if (clip == null) return false;
            this[clip.name].Play();
            return true;
        }

        internal override void OnEngineEnable()
        {
            if (playAutomatically) Play();
        }
    }
}
