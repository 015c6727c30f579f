// Stands in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent): listeners
// added from code are kept in order and called by Invoke; no editor-assigned listeners exist.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal readonly List<UnityAction> calls = new List<UnityAction>();

		public void RemoveAllListeners() { calls.Clear(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }

		// Listeners added or removed by a listener take effect from the next Invoke.
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}
}
