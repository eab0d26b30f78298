// Stand-in for the Unity engine: audio sources, clips and the listener hold state; nothing is heard.
namespace UnityEngine
{
	/// <summary>A clip of a given sample count; only its length matters here.</summary>
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public float length
		{
			get { return frequency > 0 ? (float)samples / frequency : 0f; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}
	}

	/// <summary>
	/// Plays by the unscaled frame clock: whenever its state is read, time has moved on by the
	/// clock's advance * pitch (while enabled and the listener is not paused), and a clip that is
	/// not looped has stopped at its end. playOnAwake starts the clip on OnEnable where the frame
	/// loop sends it.
	/// </summary>
	public class AudioSource : Behaviour
	{
		bool playing;
		bool paused;
		float position;
		float _pitch = 1f;
		float lastClock;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float maxDistance = 500f;

		public float pitch
		{
			get { return _pitch; }
			set
			{
				CatchUp();
				_pitch = value;
			}
		}

		/// <summary>Playback position in seconds.</summary>
		public float time
		{
			get
			{
				CatchUp();
				return position;
			}
			set
			{
				CatchUp();
				position = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				CatchUp();
				return playing && !paused;
			}
		}

		public void Play()
		{
			CatchUp();
			position = 0f;
			playing = clip != null;
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
		}

		public void Pause()
		{
			CatchUp();
			paused = playing;
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		/// <summary>Moves playback on by the clock time since the last call.</summary>
		void CatchUp()
		{
			float now = Time.unscaledTime;
			float step = now - lastClock;
			lastClock = now;
			if (!playing || paused || AudioListener.pause || !isActiveAndEnabled || step <= 0f)
			{
				return;
			}
			position += step * _pitch;
			float length = clip != null ? clip.length : 0f;
			if (position >= length)
			{
				if (loop && length > 0f)
				{
					position %= length;
				}
				else
				{
					Stop();
				}
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
