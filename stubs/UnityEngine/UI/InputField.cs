// Stand-in for the Unity engine: UI text input field (no keyboard; the host sets text).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Setting text invokes onValueChange (also reachable as onValueChanged); leaving the field
	/// (DeactivateInputField) invokes onEndEdit. Characters are not validated by contentType.
	/// </summary>
	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ContentType
		{
			Standard = 0,
			Autocorrected = 1,
			IntegerNumber = 2,
			DecimalNumber = 3,
			Alphanumeric = 4,
			Name = 5,
			EmailAddress = 6,
			Password = 7,
			Pin = 8,
			Custom = 9
		}

		public enum LineType
		{
			SingleLine = 0,
			MultiLineSubmit = 1,
			MultiLineNewline = 2
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		private Text m_TextComponent;
		[SerializeField]
		private Graphic m_Placeholder;
		[SerializeField]
		private ContentType m_ContentType = ContentType.Standard;
		[SerializeField]
		private LineType m_LineType = LineType.SingleLine;
		[SerializeField]
		private int m_CharacterLimit;
		[SerializeField]
		private bool m_ReadOnly;
		[SerializeField]
		private string m_Text = string.Empty;
		[SerializeField]
		private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField]
		private OnChangeEvent m_OnValueChange = new OnChangeEvent();

		private bool focused;

		/// <summary>
		/// Cut to characterLimit when that is above 0; a change updates the label and invokes
		/// onValueChange.
		/// </summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string newText = value ?? string.Empty;
				if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
				{
					newText = newText.Substring(0, m_CharacterLimit);
				}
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

		public ContentType contentType
		{
			get { return m_ContentType; }
			set { m_ContentType = value; }
		}

		public LineType lineType
		{
			get { return m_LineType; }
			set { m_LineType = value; }
		}

		public bool multiLine
		{
			get { return m_LineType != LineType.SingleLine; }
		}

		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set
			{
				m_CharacterLimit = Math.Max(0, value);
				text = m_Text;
			}
		}

		public bool readOnly
		{
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; }
		}

		public bool isFocused
		{
			get { return focused; }
		}

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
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

		protected override void OnDisable()
		{
			focused = false;
			base.OnDisable();
		}

		/// <summary>
		/// Shows the text (starred for passwords) in textComponent, and the placeholder when empty.
		/// </summary>
		private void UpdateLabel()
		{
			if (m_TextComponent != null)
			{
				m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
			}
			if (m_Placeholder != null)
			{
				m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
			}
		}

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			focused = true;
		}

		public void DeactivateInputField()
		{
			if (!focused)
			{
				return;
			}
			focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			ActivateInputField();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}
	}
}
