// Stand-in for UnityEngine.UI.Image (Unity UI package): the sprite, fill and colour, held as set.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get; set; } = 1f;
    }
}
