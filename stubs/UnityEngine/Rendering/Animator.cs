// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimatorOverrideController,
// AnimationClip and AnimationEvent (Unity engine): no state machine runs and nothing is animated. The Animator
// keeps its parameters and the state last played; that state's normalized time runs on the simulated clock at the
// Animator's speed, over the length of the controller's clip named like the state (1 s when there is none), and
// the clip (looping) sends its animation events to the GameObject's scripts as that time passes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;
        /// <summary>The clip's length in seconds (settable by the host, which stands in for the asset).</summary>
        public float length { get => m_Length; set => m_Length = value; }
        [SerializeField] AnimationEvent[] m_Events = new AnimationEvent[0];
        public AnimationEvent[] events { get => m_Events; set => m_Events = value ?? new AnimationEvent[0]; }
    }

    /// <summary>A call to functionName (with stringParameter when the method takes one) at time seconds into the clip.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        [SerializeField] AnimationClip[] m_Clips = new AnimationClip[0];
        /// <summary>The controller's clips (settable by the host, which stands in for the asset).</summary>
        public virtual AnimationClip[] animationClips { get => m_Clips; set => m_Clips = value ?? new AnimationClip[0]; }
        /// <summary>Host API: the state an Animator is in before anything is played ("" for none).</summary>
        public string defaultState { get; set; } = "";
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController baseController;
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController() { }

        public RuntimeAnimatorController runtimeAnimatorController { get => baseController; set => baseController = value; }

        /// <summary>The clip that replaces the controller's clip of that name (the original one when none does).</summary>
        public AnimationClip this[string name]
        {
            get
            {
                if (overrides.TryGetValue(name, out AnimationClip clip) && clip) return clip;
                return baseController?.animationClips.FirstOrDefault(c => c && c.name == name);
            }
            set => overrides[name] = value;
        }

        /// <summary>The controller's clips with the overrides put in.</summary>
        public override AnimationClip[] animationClips
        {
            get => (baseController?.animationClips ?? new AnimationClip[0]).Select(c => c && overrides.TryGetValue(c.name, out AnimationClip o) && o ? o : c).ToArray();
            set { }
        }

        internal AnimationClip FindClip(string name) => this[name];
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name;
        internal float m_NormalizedTime, m_Length, m_Speed;
        public int fullPathHash => m_FullPath;
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        // The state played: its name (null when only a hash is known), hashes and the time mark.
        string stateName;
        int fullHash, shortHash;
        bool statePlayed;
        float markNormalized, markTime;

        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        // Animators whose state's clip has events, and the state's time (seconds) at the last check.
        static readonly PlayClock<Animator> withEvents = new PlayClock<Animator>(a => a.SendEvents());
        float eventsCheckedAt;

        public float speed
        {
            get => m_Speed;
            set { markNormalized = CurrentNormalizedTime(); markTime = Time.time; m_Speed = value; }
        }

        // ---- parameters ----
        /// <summary>Animator.StringToHash: the CRC-32 of the name, as a deterministic id.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            int hash = unchecked((int)~crc);
            lock (names) names[hash] = name;
            return hash;
        }

        public void SetTrigger(string name) => bools[StringToHash(name)] = true;
        public void ResetTrigger(string name) => bools[StringToHash(name)] = false;
        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        /// <summary>A bool parameter, or whether a trigger is set and not yet used.</summary>
        public bool GetBool(string name) => bools.TryGetValue(StringToHash(name), out bool value) && value;

        // ---- states ----
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            string full = stateName.Contains('.') ? stateName : "Base Layer." + stateName;
            string shortName = stateName.Contains('.') ? stateName.Substring(stateName.LastIndexOf('.') + 1) : stateName;
            Enter(shortName, StringToHash(full), StringToHash(shortName), normalizedTime);
        }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            string known;
            lock (names) names.TryGetValue(stateNameHash, out known);
            if (known != null) { Play(known, layer, normalizedTime); return; }
            if (stateNameHash == 0 && !statePlayed) { Enter(null, 0, 0, normalizedTime); return; }
            if (stateNameHash == fullHash || stateNameHash == shortHash) { Enter(this.stateName, fullHash, shortHash, normalizedTime); return; }
            Enter(null, stateNameHash, stateNameHash, normalizedTime);
        }

        void Enter(string shortName, int full, int shortH, float normalizedTime)
        {
            bool same = statePlayed || DefaultState() != null ? full == CurrentFullHash() : false;
            float start = float.IsNegativeInfinity(normalizedTime) ? (same ? CurrentNormalizedTime() : 0f) : normalizedTime;
            stateName = shortName;
            fullHash = full;
            shortHash = shortH;
            statePlayed = true;
            markNormalized = start;
            markTime = Time.time;
            AnimationClip clip = StateClip();
            eventsCheckedAt = start * StateLength();
            if (clip && clip.events.Length > 0) withEvents.Add(this); else withEvents.Remove(this);
        }

        void SendEvents()
        {
            AnimationClip clip = StateClip();
            if (!isActiveAndEnabled || !clip) return;
            float length = StateLength(), now = CurrentNormalizedTime() * length;
            foreach (AnimationEvent e in clip.events)
                for (float t = e.time + (Mathf.Floor((eventsCheckedAt - e.time) / length) + 1) * length; t <= now + 1e-5f; t += length)
                    foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                        Engine.CallMessage(mb, e.functionName, e.stringParameter);
            eventsCheckedAt = now;
        }

        string DefaultState()
        {
            string d = m_Controller is AnimatorOverrideController o ? o.runtimeAnimatorController?.defaultState : m_Controller?.defaultState;
            return string.IsNullOrEmpty(d) ? null : d;
        }

        int CurrentFullHash()
        {
            if (statePlayed) return fullHash;
            string d = DefaultState();
            return d == null ? 0 : StringToHash(d.Contains('.') ? d : "Base Layer." + d);
        }

        AnimationClip StateClip()
        {
            string n = statePlayed ? stateName : DefaultState();
            if (n == null || !m_Controller) return null;
            if (n.Contains('.')) n = n.Substring(n.LastIndexOf('.') + 1);
            return m_Controller is AnimatorOverrideController o ? o.FindClip(n) : m_Controller.animationClips.FirstOrDefault(c => c && c.name == n);
        }

        float StateLength()
        {
            AnimationClip clip = StateClip();
            return clip && clip.length > 0 ? clip.length : 1f;
        }

        float CurrentNormalizedTime() => markNormalized + (Time.time - markTime) * m_Speed / StateLength();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!statePlayed && DefaultState() != null) Play(DefaultState(), -1, 0f);
            return new AnimatorStateInfo
            {
                m_FullPath = CurrentFullHash(),
                m_Name = statePlayed ? shortHash : 0,
                m_NormalizedTime = statePlayed ? CurrentNormalizedTime() : 0f,
                m_Length = StateLength(),
                m_Speed = m_Speed,
            };
        }
    }
}
