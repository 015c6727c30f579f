// Stands in for Unity's UnityEngine.UI.BaseMeshEffect and Outline: effects that rewrite a
// Graphic's mesh. Nothing is drawn here, so Outline adds nothing to the mesh.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Outline : BaseMeshEffect
	{
		public override void ModifyMesh(VertexHelper vh) { }
	}
}
