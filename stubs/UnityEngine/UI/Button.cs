// Stands in for Unity's UnityEngine.UI.Button: a Selectable whose onClick listeners run when it is
// clicked (play's `click` and code calling onClick.Invoke()).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}
}
