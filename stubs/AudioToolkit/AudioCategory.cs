// Stand-in for the third-party audio toolkit plug-in: a named group of sounds with a volume.

public class AudioCategory
{
	public string Name;
	public float Volume = 1f;
}
