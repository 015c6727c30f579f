// Stands in for Unity's UnityEngine.UI.InputField: holds the typed text; ActivateInputField gives
// it the focus, that is, makes it the EventSystem's selected object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public string text { get; set; } = string.Empty;

		public void ActivateInputField()
		{
			if (!IsActive() || !interactable)
				return;
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}
