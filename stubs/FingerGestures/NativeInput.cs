// Stand-in for the gesture plug-in's native (pen) input extension: no pen device exists here.
namespace OldFingerGestures
{
	public class TouchScreenGesturesWithNativeInput : FingerGestures
	{
		public bool useNativeInput;
	}

	public static class NativeInput
	{
		public static bool IsPenDown()
		{
			return false;
		}
	}
}
