// Stands in for Unity's UnityEngine.UI.InputField: holds the typed text and shows it in its textComponent;
// ActivateInputField gives it the focus, that is, makes it the EventSystem's selected object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public Text textComponent;
		string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; if (textComponent != null) textComponent.text = m_Text; }
		}

		public void ActivateInputField()
		{
			if (!IsActive() || !interactable)
				return;
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}
