using System.Collections.Generic;
using System.Reflection;
using TordeRel.CheatGui;
using UnityEngine;
using Cursor = TordeRel.CheatGui.Cursor;

namespace TordeRel
{
	/// <summary>
	/// Cheat GUI: while isGuiVisible, lists in an IMGUI column the members of the live behaviours
	/// that are marked with CheatGuiInvokable, CheatGuiDisplayable or CheatGuiCustomContent.
	/// A development tool: the toggle key opens and closes it only in a development build.
	/// </summary>
	public class Cheat : MonoBehaviour
	{
		private const float left = 10f;
		private const float top = 10f;
		private const float width = 300f;
		private const float rowHeight = 40f;
		private const KeyCode toggleKey = KeyCode.F1;

		private static Cheat instance;

		/// <summary>
		/// Members of a type that carry a cheat attribute, inherited private ones included.
		/// </summary>
		private static readonly Dictionary<System.Type, List<MemberInfo>> membersByType = new Dictionary<System.Type, List<MemberInfo>>();

		/// <summary>
		/// Texts of the int parameter fields, by behaviour type, method and parameter.
		/// </summary>
		private readonly Dictionary<string, string> parameterTexts = new Dictionary<string, string>();

		public bool isGuiVisible;

		/// <summary>
		/// The cheat object; one is created when none exists, since OnGUI handlers read it
		/// unchecked.
		/// </summary>
		public static Cheat Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject("Cheat").AddComponent<Cheat>();
				return instance;
			}
		}

		private void Awake()
		{
			if (instance == null)
				instance = this;
		}

		private void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}

		private void Update()
		{
			if (Debug.isDebugBuild && Input.GetKeyDown(toggleKey))
				isGuiVisible = !isGuiVisible;
		}

		private void OnGUI()
		{
			if (!isGuiVisible)
				return;

			GUI.Box(new Rect(0f, 0f, width + 2f * left, Screen.height), "Cheats");
			var cursor = new Cursor(left, top + rowHeight, width);

			foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
			{
				var members = GetMembers(behaviour.GetType());
				if (members.Count == 0)
					continue;

				GUI.Label(cursor.Allocate(rowHeight), behaviour.GetType().Name);
				foreach (var member in members)
				{
					var property = member as PropertyInfo;
					if (property != null)
						DrawProperty(behaviour, property, cursor.Allocate(rowHeight));
					else
						cursor = DrawMethod(behaviour, (MethodInfo)member, cursor);
				}
			}
		}

		/// <summary>
		/// A settable bool becomes a toggle; other values are shown as text.
		/// </summary>
		private static void DrawProperty(MonoBehaviour behaviour, PropertyInfo property, Rect rect)
		{
			object value = property.GetValue(behaviour, null);
			if (property.PropertyType == typeof(bool) && property.CanWrite)
			{
				bool isOn = GUI.Toggle(rect, (bool)value, property.Name);
				if (isOn != (bool)value)
					property.SetValue(behaviour, isOn, null);
			}
			else
			{
				GUI.Label(rect, property.Name + ": " + value);
			}
		}

		private Cursor DrawMethod(MonoBehaviour behaviour, MethodInfo method, Cursor cursor)
		{
			if (method.IsDefined(typeof(CheatGuiCustomContentAttribute), true))
				return (Cursor)method.Invoke(behaviour, new object[] { cursor });

			// One row per int parameter, label left and text field right; unparsable text is 0.
			var parameters = method.GetParameters();
			var arguments = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				string key = behaviour.GetType().FullName + "." + method.Name + "." + parameters[i].Name;
				string text;
				if (!parameterTexts.TryGetValue(key, out text))
					text = "0";

				Rect rect = cursor.Allocate(rowHeight);
				float half = rect.width * 0.5f;
				GUI.Label(new Rect(rect.x, rect.y, half, rect.height), parameters[i].Name);
				text = GUI.TextField(new Rect(rect.x + half, rect.y, half, rect.height), text);
				parameterTexts[key] = text;

				int number;
				int.TryParse(text, out number);
				arguments[i] = number;
			}

			if (GUI.Button(cursor.Allocate(rowHeight), method.Name))
				method.Invoke(behaviour, arguments);

			return cursor;
		}

		private static List<MemberInfo> GetMembers(System.Type type)
		{
			List<MemberInfo> members;
			if (membersByType.TryGetValue(type, out members))
				return members;

			members = new List<MemberInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var method in t.GetMethods(flags))
				{
					if (method.IsDefined(typeof(CheatGuiInvokableAttribute), true) || method.IsDefined(typeof(CheatGuiCustomContentAttribute), true))
						members.Add(method);
				}
				foreach (var property in t.GetProperties(flags))
				{
					if (property.IsDefined(typeof(CheatGuiDisplayableAttribute), true))
						members.Add(property);
				}
			}
			membersByType[type] = members;
			return members;
		}
	}
}
