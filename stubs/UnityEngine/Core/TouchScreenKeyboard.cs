// Stand-in for the Unity engine: the on-screen keyboard of touch devices.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7
	}

	/// <summary>An open keyboard. Nobody types here, so it stays open with the text it was opened with.</summary>
	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get; private set; }

		TouchScreenKeyboard(string text)
		{
			this.text = text ?? "";
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return new TouchScreenKeyboard(text);
		}
	}
}
