// Stand-in for UnityEngine.AudioClip and UnityEngine.Audio.AudioMixer / AudioMixerSnapshot (Unity engine): plain
// holders; no sound is played. A mixer keeps the exposed values set on it and the snapshot last transitioned to.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] float m_Length = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>Host/test API: the snapshot last transitioned to (null before any).</summary>
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        /// <summary>Sets an exposed parameter; true as the mixer takes any name.</summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>The mixer the snapshot belongs to (set by the host, which stands in for the asset).</summary>
        public AudioMixer audioMixer { get; set; }
        /// <summary>Host/test API: the duration of the last TransitionTo call.</summary>
        public float lastTransitionTime { get; private set; } = -1f;

        public void TransitionTo(float timeToReach)
        {
            lastTransitionTime = timeToReach;
            if (audioMixer) audioMixer.currentSnapshot = this;
        }
    }
}
