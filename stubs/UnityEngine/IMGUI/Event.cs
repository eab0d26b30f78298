// Stand-in for the Unity engine: the current IMGUI event.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		DragUpdated = 9,
		DragPerform = 10,
		Ignore = 11,
		Used = 12,
		ValidateCommand = 13,
		ExecuteCommand = 14,
		DragExited = 15,
		ContextClick = 16
	}

	/// <summary>
	/// current is never null: by default a Repaint event. The host may set another one.
	/// </summary>
	public sealed class Event
	{
		private static Event currentEvent = new Event(EventType.Repaint);

		public EventType type;
		public EventType rawType;
		public Vector2 mousePosition;
		public Vector2 delta;
		public int button;
		public int clickCount;
		public KeyCode keyCode;
		public char character;
		public bool shift;
		public bool control;
		public bool alt;
		public bool command;

		public Event()
		{
			type = EventType.Ignore;
			rawType = EventType.Ignore;
		}

		public Event(EventType type)
		{
			this.type = type;
			rawType = type;
		}

		public Event(Event other)
		{
			type = other.type;
			rawType = other.rawType;
			mousePosition = other.mousePosition;
			delta = other.delta;
			button = other.button;
			clickCount = other.clickCount;
			keyCode = other.keyCode;
			character = other.character;
			shift = other.shift;
			control = other.control;
			alt = other.alt;
			command = other.command;
		}

		public static Event current
		{
			get { return currentEvent; }
			set { currentEvent = value ?? new Event(EventType.Repaint); }
		}

		public bool isKey
		{
			get { return type == EventType.KeyDown || type == EventType.KeyUp; }
		}

		public bool isMouse
		{
			get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; }
		}

		public void Use()
		{
			type = EventType.Used;
		}
	}
}
