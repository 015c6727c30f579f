// Stand-in for Unity's script attributes (UnityEngine): SerializeField, AddComponentMenu, Tooltip.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// Unity keeps menuName as componentMenu; this stub drops it.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }

    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}
