// Stands in for the Unity engine: audio. There is no sound output: clips are silent lengths of
// time, a source plays its clip to the end in real time (at its pitch), the mixer keeps its parameters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip of lengthSamples samples at frequency per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool ignoreListenerPause;
        public bool loop;
        /// <summary>As in Unity, on by default: the source plays its clip each time it is enabled.</summary>
        public bool playOnAwake = true;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float position;

        public bool isPlaying => playing && !paused;

        public void Play() { playing = true; paused = false; position = 0; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;

        protected internal override void EngineEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        protected internal override void EngineTick()
        {
            if (!playing || paused || (AudioListener.pause && !ignoreListenerPause)) return;
            position += Time.unscaledDeltaTime * Math.Abs(pitch);
            float length = clip != null ? clip.length : 0f;
            if (position >= length) { playing = loop && length > 0; position = playing ? position % length : 0; }
        }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>Pauses every source that does not ignore the listener's pause.</summary>
        public static bool pause;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
