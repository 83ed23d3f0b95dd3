// Stand-in for the Unity engine: the inspector and editor attributes the game puts on its classes and fields
// (they only mark; nothing reads them).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	// The base of the game's own field attributes.
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}

	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class ContextMenuItemAttribute : PropertyAttribute
	{
		public readonly string name;
		public readonly string function;

		public ContextMenuItemAttribute(string name, string function)
		{
			this.name = name;
			this.function = function;
		}
	}

	/// <summary>
	/// Unity's AddComponentMenu also has a constructor that takes the menu name together with an
	/// order number.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public readonly string componentMenu;

		public AddComponentMenu(string menuName)
		{
			componentMenu = menuName;
		}
	}

	/// <summary>
	/// Takes one required type only; Unity's RequireComponent also has constructors taking two and
	/// three types, kept in m_Type1 and m_Type2.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
