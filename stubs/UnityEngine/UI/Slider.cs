// Stands in for Unity's UnityEngine.UI.Slider: holds a value kept in its range, 0 to 1 (Unity's
// default minValue and maxValue).
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		float m_Value;

		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}
}
