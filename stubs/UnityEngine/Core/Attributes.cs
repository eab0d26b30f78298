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
		public TooltipAttribute(string tooltip)
		{
		}
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	/// <summary>AddComponent adds the named components first when they are missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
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
