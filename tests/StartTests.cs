/*
 * Smoke tests that boot the game with Play.Start, advance it with Host frames, and check the
 * loaded scene, the frame counter, the registered services and the log. The other tests check the
 * helper that switches only direct children on or off, the layer manager's change events, and
 * three debug scenes driven through GUI.Click, Play.Slide and simulated keys. Services and log
 * lines are read back through Play.The and Play.log after the frames have run.
 */
using System.Linq;
using TordeRel;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootsIntoTheMainMenuAndRunsFrames()
	{
		Play.Start();
		int frame = Time.frameCount;
		Host.RunFrames(10);

		Assert.Equal("MainMenu", Application.loadedLevelName);
		// RunFrames(10) must advance Time.frameCount by exactly ten, one per frame run.
		Assert.Equal(frame + 10, Time.frameCount);
		Assert.NotNull(Play.The<Levels>());
		// A log line starting with Exception or "Error: Service" means a service failed while
		// booting.
		Assert.DoesNotContain(Play.log, line => line.StartsWith("Exception") || line.StartsWith("Error: Service"));
	}

	[Fact]
	public void SetChildrenActiveSwitchesOnlyTheDirectChildren()
	{
		var parent = new GameObject("parent");
		var child = new GameObject("child");
		var grandChild = new GameObject("grandChild");
		child.transform.SetParent(parent.transform, false);
		grandChild.transform.SetParent(child.transform, false);

		// Only the direct child is switched off; grandChild keeps activeSelf true, although its
		// inactive parent hides it in the hierarchy.
		parent.transform.SetChildrenActive(false);

		Assert.True(parent.activeSelf);
		Assert.False(child.activeSelf);
		Assert.True(grandChild.activeSelf);
	}

	[Fact]
	public void LayerManagerStartsAtTheBuildStateAndIgnoresUndefinedLayers()
	{
		Play.Start();
		var layers = Play.The<LayerManager>();
		int changes = 0;
		layers.Changed += _ => changes++;

		Assert.True(layers.IsSet("Screens", "Title"));
		// Setting the state that is already set raises no Changed event, so the count stays 0; a
		// real switch raises exactly one.
		layers.Set("Screens", "Title");
		Assert.Equal(0, changes);
		layers.Set("Screens", "LevelSelection");
		Assert.Equal(1, changes);

		Assert.False(layers.IsSet("Nowhere", "LevelSelection"));
		// An undefined layer throws nothing; the call only leaves a log line.
		layers.Set("Nowhere", "x");
		Assert.Contains(Play.log, line => line.Contains("Undefined layer \"Nowhere\""));
	}

	[Fact]
	public void TheDebugScreensOpenByNameAndTheirControlsDoTheirJobs()
	{
		Play.Start();
		// Each debug scene gets two frames after loading before its controls are clicked.
		Application.LoadLevel(Boot.AudioTestScene);
		Host.RunFrames(2);
		GUI.Click("play1");
		Host.RunFrame();
		Assert.True(AudioController.IsPlaying("BuildLink"));
		GUI.Click("play2");
		Host.RunFrame();
		Assert.True(AudioController.IsPlaying("BuildError"));

		Application.LoadLevel(Boot.FlurryTestErrorScene);
		Host.RunFrames(2);
		GUI.Click("LogError");
		Host.RunFrame();
		Assert.Contains("Error: Flurry TestError", Play.log);

		Application.LoadLevel(Boot.DummyReplayScene);
		Host.RunFrames(2);
		// A quarter of the timeline puts the car at x = 5.
		Play.Slide("DummyReplayGUI/Timeline", 0.25f);
		Host.RunFrame();
		Assert.Equal(new Vector3(5f, 0f, 0f), GameObject.Find("Road/Car").transform.position);
		// The key R, which the code names by its letter.
		Input.SetKey((KeyCode)'r', true);
		Host.RunFrame();
		Input.SetKey((KeyCode)'r', false);
		// After the key is released, two more frames let the car return to its start.
		Host.RunFrames(2);
		Assert.Equal(Vector3.zero, GameObject.Find("Road/Car").transform.position);
	}
}
