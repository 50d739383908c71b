// Stand-in for UnityEngine audio (AudioClip, AudioSource, AudioListener). Nothing is heard: a source
// keeps its clip, volume and loop flag, and while playing its time advances with simulated time
// (one EngineLoop.FrameTime per frame, whatever Time.timeScale is, as audio ignores it) until the end
// of the clip, where it stops (or wraps round when looping).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float _length = 1f;
        // A placeholder clip (Resources.Load of a sound) lasts 1 s.
        public AudioClip() { }
        public float length { get { return _length; } internal set { _length = value; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private float _time;
        private bool _playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { if (!ReferenceEquals(m_Clip, value)) { m_Clip = value; _time = 0f; _playing = false; } }
        }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get { return _playing; } }
        public float time
        {
            get { return _time; }
            set { _time = m_Clip == null ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); }
        }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled) return;
            _time = 0f; _playing = true;
        }
        public void Stop() { _playing = false; _time = 0f; }

        private void Update()
        {
            if (!_playing || m_Clip == null) return;
            _time += EngineLoop.FrameTime;
            float len = m_Clip.length;
            if (_time < len) return;
            if (loop && len > 0f) _time %= len;
            else Stop();
        }

        // Disabling a source (or deactivating its object) stops it, as in Unity.
        private void OnDisable() { Stop(); }
    }

    public static class AudioListener
    {
        private static float _volume = 1f;
        public static float volume { get { return _volume; } set { _volume = value; } }
    }
}
