// Stand-in for the Unity engine: UI text input field (no keyboard; the host sets text).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Setting text invokes onValueChange (also reachable as onValueChanged).
	/// </summary>
	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		private Text m_TextComponent;
		[SerializeField]
		private Graphic m_Placeholder;
		[SerializeField]
		private string m_Text = string.Empty;
		[SerializeField]
		private OnChangeEvent m_OnValueChange = new OnChangeEvent();

		/// <summary>
		/// A change updates the label and invokes onValueChange.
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
				UpdateLabel();
				m_OnValueChange.Invoke(m_Text);
			}
		}

		public Text textComponent
		{
			get { return m_TextComponent; }
			set
			{
				m_TextComponent = value;
				UpdateLabel();
			}
		}

		public Graphic placeholder
		{
			get { return m_Placeholder; }
			set
			{
				m_Placeholder = value;
				UpdateLabel();
			}
		}

		public OnChangeEvent onValueChange
		{
			get { return m_OnValueChange; }
			set { m_OnValueChange = value; }
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChange; }
			set { m_OnValueChange = value; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateLabel();
		}

		/// <summary>
		/// Shows the text in textComponent, and the placeholder when empty.
		/// </summary>
		private void UpdateLabel()
		{
			if (m_TextComponent != null)
			{
				m_TextComponent.text = m_Text;
			}
			if (m_Placeholder != null)
			{
				m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
			}
		}
	}
}
