// Stands in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData: the data a UI
// event hands its handler (the drag handlers read the pointer's movement since the last event).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 delta { get; set; }
	}
}
