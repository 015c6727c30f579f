// Stands in for Unity's UnityEngine.EventSystems.EventSystem: the scene's UI selection. The first
// enabled EventSystem is `current`; it holds the selected object. No input is read here.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				systems.RemoveAll(s => s == null);
				return systems.Count > 0 ? systems[0] : null;
			}
		}

		GameObject m_CurrentSelected;

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		public void SetSelectedGameObject(GameObject selected) { m_CurrentSelected = selected; }

		void OnEnable() { systems.Add(this); }

		void OnDisable() { systems.Remove(this); }
	}
}
