// Stand-in for the FingerGestures input plug-in (its old API, wrapped in namespace OldFingerGestures).
// Nothing reads a touch screen: the host (the start, the tests) performs the gestures with the
// static Press/DragTo/Release/Tap/LongPress/TwoFingerDrag/Pinch methods, which raise the plug-in's
// events and those of the recognizer components.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OldFingerGestures
{
	public class FingerGestures : MonoBehaviour
	{
		public static FingerGestures Instance { get; private set; }

		public static event Action<int, Vector2> OnFingerDown;
		public static event Action<int, Vector2, float> OnFingerUp;
		public static event Action<int, Vector2, Vector2> OnFingerDragMove;
		public static event Action<int, Vector2> OnFingerTap;
		public static event Action<Vector2, Vector2> OnTwoFingerDragMove;
		public static event Action<Vector2, Vector2, float> OnPinchMove;

		internal static readonly List<GestureRecognizer> recognizers = new List<GestureRecognizer>();
		static Vector2 startPosition;
		static Vector2 position;
		static float downTime;

		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}

		/// <summary>The finger touches the screen.</summary>
		public static void Press(Vector2 screenPosition)
		{
			startPosition = position = screenPosition;
			downTime = Time.time;
			if (OnFingerDown != null) OnFingerDown(0, screenPosition);
		}

		/// <summary>The pressed finger moves; drag recognizers report the move.</summary>
		public static void DragTo(Vector2 screenPosition)
		{
			Vector2 delta = screenPosition - position;
			position = screenPosition;
			if (OnFingerDragMove != null) OnFingerDragMove(0, screenPosition, delta);
			foreach (var recognizer in recognizers.ToArray())
			{
				var drag = recognizer as DragGestureRecognizer;
				if (drag != null && drag.isActiveAndEnabled) drag.Raise(startPosition, screenPosition);
			}
		}

		/// <summary>The finger leaves the screen.</summary>
		public static void Release(Vector2 screenPosition)
		{
			position = screenPosition;
			if (OnFingerUp != null) OnFingerUp(0, screenPosition, Time.time - downTime);
		}

		/// <summary>A short press and release at one place.</summary>
		public static void Tap(Vector2 screenPosition)
		{
			Press(screenPosition);
			Release(screenPosition);
			if (OnFingerTap != null) OnFingerTap(0, screenPosition);
		}

		/// <summary>The finger is pressed and held; long-press recognizers report it. Release ends it.</summary>
		public static void LongPress(Vector2 screenPosition)
		{
			Press(screenPosition);
			foreach (var recognizer in recognizers.ToArray())
			{
				var longPress = recognizer as LongPressGestureRecognizer;
				if (longPress != null && longPress.isActiveAndEnabled) longPress.Raise(screenPosition, screenPosition);
			}
		}

		public static void TwoFingerDrag(Vector2 screenPosition, Vector2 delta)
		{
			if (OnTwoFingerDragMove != null) OnTwoFingerDragMove(screenPosition, delta);
		}

		/// <summary>Two fingers move apart (a positive delta, in pixels) or together.</summary>
		public static void Pinch(Vector2 finger0, Vector2 finger1, float delta)
		{
			if (OnPinchMove != null) OnPinchMove(finger0, finger1, delta);
		}
	}

	public abstract class GestureRecognizer : MonoBehaviour
	{
		public Vector2 Position { get; protected set; }
		public Vector2 StartPosition { get; protected set; }

		protected virtual void Awake()
		{
			FingerGestures.recognizers.Add(this);
		}

		protected virtual void OnDestroy()
		{
			FingerGestures.recognizers.Remove(this);
		}

		internal void Raise(Vector2 start, Vector2 position)
		{
			StartPosition = start;
			Position = position;
			Recognized();
		}

		protected abstract void Recognized();
	}

	public class LongPressGestureRecognizer : GestureRecognizer
	{
		public event Action<LongPressGestureRecognizer> OnLongPress;

		protected override void Recognized()
		{
			if (OnLongPress != null) OnLongPress(this);
		}
	}

	public class DragGestureRecognizer : GestureRecognizer
	{
		public event Action<DragGestureRecognizer> OnDragMove;

		protected override void Recognized()
		{
			if (OnDragMove != null) OnDragMove(this);
		}
	}
}
