// Stand-in for Unity's audio: nothing is heard. An AudioSource is playing from Play() (or from
// being enabled, with playOnAwake and a clip) until Stop() or its clip's length has passed; the
// mixer keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        /// <summary>Not Unity's: a named clip of the given length (seconds), made by the host.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        public float maxDistance = 500f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && Time.unscaledTime - startedAt >= clip.length) playing = false;
                return playing && clip != null;
            }
        }
        /// <summary>Not Unity's: the clips this source has played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        public void Play() { playing = true; startedAt = Time.unscaledTime; if (clip != null) played.Add(clip); }
        public void Stop() { playing = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
