// Stand-in for UnityEngine.Rendering.PostProcessing (Post Processing Stack v2): a volume with a profile that holds
// effect settings the host adds; no image effect is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public sealed class ColorGrading : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault(s => s);
            return outSetting != null;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        [SerializeField] PostProcessProfile m_Profile;

        /// <summary>The volume's profile (the shared one unless another is set).</summary>
        public PostProcessProfile profile { get => m_Profile ? m_Profile : sharedProfile; set => m_Profile = value; }
    }
}
