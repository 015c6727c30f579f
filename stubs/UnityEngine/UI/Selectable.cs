// Stands in for Unity's UnityEngine.UI.Selectable, with its ColorBlock and Navigation: a control
// that can be interactable, has colours and a navigation mode, and can be selected through the
// current EventSystem.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
	}

	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

		public Mode mode { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		ColorBlock m_Colors = new ColorBlock { normalColor = Color.white };
		Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
		Graphic m_TargetGraphic;

		public bool interactable { get; set; } = true;

		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

		public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }

		// Unity takes the Graphic on the same object as the target graphic.
		public Image image
		{
			get
			{
				if (m_TargetGraphic == null)
					m_TargetGraphic = GetComponent<Image>();
				return m_TargetGraphic as Image;
			}
			set { m_TargetGraphic = value; }
		}

		public virtual void Select()
		{
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}
