using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The debug screens, each a scene of its own that is opened by name (the audio test, the error log test and the
/// replay timeline's dummy), and the GameRoot's screenshot settings.
/// </summary>
public static partial class Scenes
{
	/// <summary>Two buttons that play the build sounds.</summary>
	public static void AudioTest()
	{
		Make.Object("AudioTest", null, typeof(AudioTest)).SetActive(true);
	}

	/// <summary>The running time and a button that logs an error.</summary>
	public static void FlurryTestError()
	{
		Make.Object("FlurryTestError", null, typeof(FlurryTestError)).SetActive(true);
	}

	/// <summary>
	/// The replay timeline on a dummy: its slider moves a car between a start and an end; the key R reloads the
	/// scene, which puts the car back at the start.
	/// </summary>
	public static void DummyReplay()
	{
		GameObject road = Make.Object("Road", null);
		Transform start = Make.Object("Start", road.transform).transform;
		Transform end = Make.Object("End", road.transform).transform;
		end.localPosition = new Vector3(20f, 0f, 0f);
		Transform car = Make.Object("Car", road.transform).transform;

		Transform gui = Canvas("DummyReplayGUI");
		gui.gameObject.AddComponent<ResetPosition>();
		GameObject timeline = Make.Object("Timeline", gui, typeof(Slider), typeof(UGUIScrubbableTimeline), typeof(UGUIDummyReplay));
		timeline.GetComponent<UGUIScrubbableTimeline>().slider = timeline.GetComponent<Slider>();
		timeline.GetComponent<Slider>().onValueChanged.AddListener(value => timeline.GetComponent<UGUIScrubbableTimeline>().OnTimelineChanged());
		var replay = timeline.GetComponent<UGUIDummyReplay>();
		replay.dummyCar = car;
		replay.startPosition = start;
		replay.endPosition = end;
		InFrontOfCamera(gui);
		road.SetActive(true);
		gui.gameObject.SetActive(true);
	}

	/// <summary>The screenshot sizes, on the GameRoot as its class asks.</summary>
	private static void Screenshots(GameObject root)
	{
		Make.Set(root.AddComponent<Screenshooter>(), "resolutions", new[]
		{
			new Screenshooter.Resolution { width = 2048, height = 1536 }, new Screenshooter.Resolution { width = 1920, height = 1080 }
		});
	}
}
