// Stands in for Unity's UnityEngine.UI.VertexHelper and UnityEngine.UIVertex: a Graphic's mesh as
// vertices and triangle indices (each quad two triangles: 0 1 2 and 2 3 0). Nothing is drawn here,
// so no mesh is ever built into it.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
	}
}

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();

		public int currentVertCount { get { return m_Verts.Count; } }

		public int currentIndexCount { get { return m_Indices.Count; } }

		public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }

		// One vertex per index: six per quad.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices)
				stream.Add(m_Verts[i]);
		}
	}
}
