// Stands in for Unity's UnityEngine.UI.Text: holds the text it would show.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = string.Empty;
	}
}
