// Stands in for Unity's UnityEngine.UI.ScrollRect: holds the vertical scroll position (1 = top,
// 0 = bottom); no content is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public float verticalNormalizedPosition { get; set; } = 1f;
	}
}
