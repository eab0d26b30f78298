// Stand-in for the Unity engine: the on-screen keyboard of touch devices.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		NumberPad = 4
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
