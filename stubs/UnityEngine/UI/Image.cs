// Stands in for Unity's UnityEngine.UI.Image: holds its sprite, the override sprite shown in its
// place, and the fill amount (0..1).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		Sprite m_Sprite;
		Sprite m_OverrideSprite;
		float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		// Reads back the sprite when no override is set.
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite == null ? sprite : m_OverrideSprite; }
			set { m_OverrideSprite = value; }
		}

		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}
}
