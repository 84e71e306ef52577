// Stand-in for UnityEngine.Canvas, CanvasGroup and UnityEngine.Rendering.SortingGroup (Unity engine): holders of
// their settings; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Empty here; Unity's Canvas carries render settings.
    /// </summary>
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }
}
