// Stands in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: the base of Text and Image,
// holding colour and the raycast-target flag (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		public virtual bool raycastTarget { get; set; } = true;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
