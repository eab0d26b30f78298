// Stand-in for the Unity engine: UI text input field (no keyboard; the host sets text).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Setting text invokes onValueChange.
	/// </summary>
	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		private string m_Text = string.Empty;
		[SerializeField]
		private OnChangeEvent m_OnValueChange = new OnChangeEvent();

		/// <summary>
		/// A change invokes onValueChange.
		/// </summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string newText = value ?? string.Empty;
				if (m_Text == newText)
				{
					return;
				}
				m_Text = newText;
				m_OnValueChange.Invoke(m_Text);
			}
		}

		public OnChangeEvent onValueChange
		{
			get { return m_OnValueChange; }
			set { m_OnValueChange = value; }
		}
	}
}
