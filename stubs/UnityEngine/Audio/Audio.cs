// Stand-in for the Unity engine (audio: AudioClip, AudioSource, AudioListener): written from the game's calls.
// Nothing is heard: clips have a length, sources record what they were told and play for that long
// in scaled time.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int m_Samples;
        int m_Frequency;

        AudioClip() { }

        // No data: the clip is silence of the given length (samples / frequency seconds).
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = Math.Max(0, lengthSamples), m_Frequency = frequency };
        }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f;
        float m_Pitch = 1f;
        bool m_Loop;
        bool m_Mute;
        bool m_PlayOnAwake = true;
        float m_SpatialBlend;
        float m_PanStereo;

        // Playback state, in scaled time (Time.time).
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_EndTime;
        [NonSerialized] float m_OneShotEndTime;
        [NonSerialized] float m_PausedAt = -1f;   // Time.time of Pause, -1 when not paused

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }

        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        // Plays the clip each time the source is enabled, as the engine does for scene objects.
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }

        public float panStereo { get { return m_PanStereo; } set { m_PanStereo = Mathf.Clamp(value, -1f, 1f); } }

        // True from Play until the clip's length (at this pitch) has passed, unless it loops.
        public bool isPlaying
        {
            get
            {
                if (m_PausedAt >= 0f) return false;
                if (m_Playing && !m_Loop && Time.time >= m_EndTime) m_Playing = false;
                return m_Playing || Time.time < m_OneShotEndTime;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled || m_Clip == null) return;
            m_PausedAt = -1f;
            m_Playing = true;
            m_EndTime = Time.time + Duration(m_Clip);
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEndTime = 0f;
            m_PausedAt = -1f;
        }

        // Holds the clip and the one-shots where they are, until UnPause.
        public void Pause()
        {
            if (m_PausedAt < 0f) m_PausedAt = Time.time;
        }

        public void UnPause()
        {
            if (m_PausedAt < 0f) return;
            float held = Time.time - m_PausedAt;
            m_EndTime += held;
            m_OneShotEndTime += held;
            m_PausedAt = -1f;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_OneShotEndTime = Mathf.Max(m_OneShotEndTime, Time.time + Duration(clip));
        }

        float Duration(AudioClip c)
        {
            float rate = Mathf.Abs(m_Pitch);
            return rate > 0f ? c.length / rate : float.PositiveInfinity;
        }

        internal override void OnEngineEnable()
        {
            if (m_PlayOnAwake && m_Clip != null)
            {
                m_Playing = true;
                m_EndTime = Time.time + Duration(m_Clip);
            }
        }

        internal override void OnEngineDisable() { Stop(); }
    }

    public sealed class AudioListener : Behaviour
    {
        static float s_Volume = 1f;

        // The master volume; nothing is heard, so it is only kept.
        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
    }
}
