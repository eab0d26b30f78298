using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Plane position of the water's surface at the bottom of the gorge, above the fail zone on its floor.</summary>
	public static readonly Vector2 water = new Vector2(0f, -55f);

	/// <summary>The buttons' colour theme on the persistent root, which each layer button takes.</summary>
	private static void ButtonColors(GameObject root)
	{
		ColorBlock colors = ColorBlock.defaultColorBlock;
		colors.highlightedColor = new Color(1f, 0.9f, 0.6f);
		colors.pressedColor = new Color(0.9f, 0.6f, 0.2f);
		root.AddComponent<ButtonColorsProvider>().colorTintSettings = new[] { new ColorTintSettings { id = "default", colors = colors } };
	}

	/// <summary>
	/// The level's water in the gap, whose quality follows the graphics quality and which splashes where something
	/// falls in, and the ghost line that shows where the road goes across while building, its points set as its author sets them.
	/// </summary>
	private static void Presentation(GameObject root)
	{
		GameObject surface = Trigger(root.transform, "Water", water, typeof(WaterBase), typeof(GerstnerDisplace), typeof(AdjustWaterQuality),
			typeof(SpawnWaterCollisionEffects));
		surface.GetComponent<BoxCollider>().size = new Vector3(100f, 1f, 10f);
		surface.GetComponent<SpawnWaterCollisionEffects>().surfaceMesh = surface;
		surface.GetComponent<SpawnWaterCollisionEffects>().effectPrefab = Make.Prefab("Splash", null, typeof(DestroyEffect));

		GameObject ghost = Make.Object("GhostLine", root.transform, typeof(LineRenderer), typeof(GhostlineUV), typeof(SetGhostLinePositions));
		ghost.GetComponent<LineRenderer>().sharedMaterial = Blank();
		ghost.tag = "HideInSimulation";
		ghost.transform.position = BridgeController.CoordWorld(anchors[0]);
		Make.Object("End", ghost.transform).transform.position = BridgeController.CoordWorld(anchors[1]);
		ghost.GetComponent<SetGhostLinePositions>().SetLinePositions();
	}

	/// <summary>
	/// The main menu's animated screens (blank placeholder clips of a quarter second): the title plays its clips as it
	/// shows and hides; the options play the clips of the directions that the menu's direction manager names.
	/// </summary>
	private static void ScreenAnimations(GameObject root, Transform gui)
	{
		GameObject title = gui.Find("Title").gameObject;
		title.AddComponent<Animation>();
		var animator = title.AddComponent<AnimationVisibilityAnimator>();
		Make.Set(animator, "becomingVisibleAnimation", Clip("TitleIn"));
		Make.Set(animator, "becomingInvisibleAnimation", Clip("TitleOut"));

		var directions = root.AddComponent<VisibilityScreenAnimatorDirectionManager>();
		Make.Set(directions, "inDirection", "Left");
		Make.Set(directions, "outDirection", "Right");
		GameObject options = gui.Find("Options").gameObject;
		options.AddComponent<Animation>();
		options.AddComponent<AnimationVisibilityAnimator2>().vAnis = new[]
		{
			new AnimationVisibilityAnimator2.VisibilityAnimation { direction = "Left", ani = Clip("FromLeft") },
			new AnimationVisibilityAnimator2.VisibilityAnimation { direction = "Right", ani = Clip("ToRight") }
		};
	}

	private static AnimationClip Clip(string name)
	{
		return new AnimationClip { name = name, length = 0.25f };
	}

	/// <summary>The selected level's thumbnail on its details: a blank placeholder image for each level.</summary>
	private static void Thumbnail(Transform details)
	{
		var prefabs = new List<GameObject>();
		Configuration.ReadLines(Boot.Data("Levels"), csv => prefabs.Add(Make.Prefab(new LevelConfiguration(csv).id, null, typeof(Image))));
		var thumbnails = ScriptableObject.CreateInstance<LevelThumbnails>();
		thumbnails.prefabs = prefabs.ToArray();
		Make.Set(Make.Object("Thumbnail", details, typeof(LevelThumbnailInstantiator)).GetComponent<LevelThumbnailInstantiator>(), "levelThumbnails", thumbnails);
	}
}
