// Stand-in for the Unity engine: attributes that scripts put on classes, fields and methods.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class PropertyAttribute : Attribute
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

	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	/// <summary>AddComponent adds the named components first when they are missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string itemName)
		{
			menuItem = itemName;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public readonly string componentMenu;

		public AddComponentMenu(string menuName)
		{
			componentMenu = menuName;
		}
	}

	/// <summary>Marks code that an obfuscator must keep as it is.</summary>
	public sealed class NotRenamedAttribute : Attribute
	{
	}

	/// <summary>Marks code that a script converter must leave alone.</summary>
	public sealed class NotConvertedAttribute : Attribute
	{
	}
}
