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

	/// <summary>Holds its clip and settings; playing and stopping change nothing that is heard or read.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float pitch = 1f;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
