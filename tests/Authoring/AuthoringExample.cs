using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PrefabEvolution;
using UnitySendLog;
using UnityEngine;

/// <summary>
/// An example of the level-authoring tools, whose editor is not here: it does the editor's part for each tool (the
/// inspector's buttons and fields, the scene view's drawing, the context menu, the editor's frames) and prints what
/// each tool made.
/// </summary>
public static class AuthoringExample
{
	public static void Main()
	{
		Run(Console.Out);
	}

	public static void Run(TextWriter output)
	{
		Host.Reset();
		GameObject platform = Platform(output);
		VertexPainting(platform, output);
		SceneRenderSettings(output);
		EnvironmentData(output);
		Prefab(output);
		Touches(output);
	}

	/// <summary>
	/// A terrain platform: three points added with the inspector's button and dragged into place, the first one a
	/// Bézier point whose handles the scene view makes as it draws; then its mesh, its renderer, its vertices moved
	/// by their handles, and its points hidden and shown.
	/// </summary>
	static GameObject Platform(TextWriter output)
	{
		var platform = new GameObject("Platform", typeof(MeshFilter), typeof(PlatformBuilder));
		platform.transform.position = new Vector3(10f, 5f, 0f);
		Host.RunFrame();
		var builder = platform.GetComponent<PlatformBuilder>();
		foreach (Vector3 offset in new[] { new Vector3(5f, 0f, 0f), new Vector3(10f, 2f, 0f), new Vector3(15f, 0f, 0f) })
		{
			builder.AddPoint().transform.position = platform.transform.position + offset;
		}
		builder.GetIndividualPoints()[0].GetComponent<PlatformPoint>().IsBezier = true;
		platform.SendMessage("OnDrawGizmos");
		builder.BuildMesh();
		Mesh mesh = platform.GetComponent<MeshFilter>().sharedMesh;
		output.WriteLine("PlatformBuilder: " + platform.name + " with points " + string.Join(", ", builder.GetIndividualPoints().Select(p => p.name))
			+ " and Bézier handles of point " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<BezierHelper>().Select(h => h.ID)));
		output.WriteLine("LegacyPlatformBuilder: mesh of " + mesh.vertexCount + " vertices, " + mesh.triangles.Length / 3 + " triangles, "
			+ mesh.subMeshCount + " sub-meshes, bounds " + mesh.bounds.min + " to " + mesh.bounds.max);

		builder.includeRenderer = true;
		builder.defaultMaterialObj = new Material((Shader)null) { name = "Ground" };
		builder.defaultMaterialDirty = true;
		builder.UpdateRenderer();
		output.WriteLine("PlatformBuilder: renderer materials " + string.Join(", ", platform.GetComponent<MeshRenderer>().sharedMaterials.Select(m => m.name)));

		builder.UpdateMeshModifier();
		builder.modifyVectorPoints = true;
		builder.UpdateMeshModifier();
		platform.transform.Find("Handles").GetChild(0).localPosition += Vector3.up * 10f;
		builder.UpdateMeshModifier();
		builder.modifyVectorPoints = false;
		builder.UpdateMeshModifier();
		output.WriteLine("PlatformBuilder: a vertex moved by its handle, bounds " + mesh.bounds.min + " to " + mesh.bounds.max);

		builder.hidePoints = true;
		builder.UpdatePoints();
		output.WriteLine("PlatformBuilder: points hidden, " + builder.points.Count + " kept in the component, " + builder.GetIndividualPoints().Count + " in the scene");
		builder.hidePoints = false;
		builder.UpdatePoints();
		output.WriteLine("PlatformBuilder: points shown, " + builder.GetIndividualPoints().Count + " in the scene");
		return platform;
	}

	/// <summary>The platform's front vertices, inside a painting box, coloured when the inspector's update box is ticked.</summary>
	static void VertexPainting(GameObject platform, TextWriter output)
	{
		var box = new GameObject("PaintBox", typeof(BoxCollider));
		box.tag = "VertexPaintCollider";
		box.transform.position = platform.transform.position + new Vector3(10f, 0f, -2f);
		box.GetComponent<BoxCollider>().size = new Vector3(30f, 30f, 1f);
		var painter = platform.AddComponent<VolumeVertexPainter>();
		painter.update = true;
		Host.RunFrame();
		Color[] colors = platform.GetComponent<MeshFilter>().sharedMesh.colors;
		output.WriteLine("VolumeVertexPainter: " + colors.Count(c => c == painter.colorTop) + " top and " + colors.Count(c => c == painter.colorSide)
			+ " side vertices painted, " + colors.Count(c => c == painter.defaultTop || c == painter.defaultSide) + " left in the default colours");
	}

	/// <summary>The lighting window's settings saved into the environment, changed, then applied again.</summary>
	static void SceneRenderSettings(TextWriter output)
	{
		var settings = new GameObject("Environment", typeof(SceneRenderSettings)).GetComponent<SceneRenderSettings>();
		RenderSettings.fog = true;
		RenderSettings.ambientLight = new Color(0.5f, 0.4f, 0.3f, 1f);
		settings.SaveCurrent();
		RenderSettings.fog = false;
		RenderSettings.ambientLight = Color.black;
		settings.Apply();
		output.WriteLine("SceneRenderSettings: fog " + RenderSettings.fog + ", ambient light " + RenderSettings.ambientLight);
	}

	/// <summary>
	/// The environment's data holders, filled as the inspector would, read back from the scene as the level editor reads
	/// them: the terrain prefabs, the ground material, the gradient colours, the objects to spread on the coast and the
	/// ground, and the lightmapping values.
	/// </summary>
	static void EnvironmentData(TextWriter output)
	{
		GameObject environment = GameObject.Find("Environment");
		var settings = environment.AddComponent<EnvironmentSettings>();
		settings.loftTerrain1Prefab = new GameObject("LoftTerrain1");
		settings.loftTerrain2Prefab = new GameObject("LoftTerrain2");
		settings.backgroundLoftPrefab = new GameObject("BackgroundLoft");
		settings.groundSectionMaterial = new Material((Shader)null) { name = "Ground" };
		settings.gradientColorWater = Color.blue;
		settings.coastLineObject = new PrefabToDistribute { obj = new GameObject("Rock"), probability = 0.5f };
		settings.coastLineObjects = new[] { settings.coastLineObject };
		settings.groundObjects = new[] { new PrefabToDistribute { obj = new GameObject("Tree"), yOffset = -0.2f, avoidGameplayLayer = false } };
		var lightmapping = environment.AddComponent<SceneLightmappingSettings>();
		lightmapping.bounces = 2;
		lightmapping.skyLightIntensity = 0.8f;

		var read = UnityEngine.Object.FindObjectOfType<EnvironmentSettings>();
		output.WriteLine("EnvironmentSettings: terrain " + read.loftTerrain1Prefab.name + ", " + read.loftTerrain2Prefab.name + ", "
			+ read.backgroundLoftPrefab.name + " on " + read.groundSectionMaterial.name + ", water gradient " + read.gradientColorWater
			+ "; coast " + string.Join(", ", read.coastLineObjects.Select(Distributed)) + "; ground " + string.Join(", ", read.groundObjects.Select(Distributed)));
		var values = UnityEngine.Object.FindObjectOfType<SceneLightmappingSettings>();
		output.WriteLine("SceneLightmappingSettings: " + values.bounces + " bounces, sky light " + values.skyLightIntensity);
	}

	static string Distributed(PrefabToDistribute entry)
	{
		return entry.obj.name + " (scale " + entry.minScale + " to " + entry.maxScale + ", probability " + entry.probability + ", y offset "
			+ entry.yOffset + (entry.avoidGameplayLayer ? ", off the gameplay layer)" : ")");
	}

	/// <summary>The prefab's context menu hides and shows its internals; the inspector folds a group of exposed properties.</summary>
	static void Prefab(TextWriter output)
	{
		var prefab = new GameObject("Prefab", typeof(EvolvePrefab)).GetComponent<EvolvePrefab>();
		ContextMenu(prefab, "HideInternals");
		bool hidden = prefab.internalObjectsHidden;
		ContextMenu(prefab, "ShowInternals");
		output.WriteLine("EvolvePrefab: internals hidden " + hidden + ", then " + prefab.internalObjectsHidden);

		var group = new ExposedPropertyGroup { Id = 7 };
		bool expanded = group.Expanded;
		group.Expanded = false;
		var sameGroup = new ExposedPropertyGroup { Id = 7 };
		bool sameCollapsed = !sameGroup.Expanded;
		sameGroup.Expanded = true;
		output.WriteLine("ExposedPropertyGroup: a new group expanded " + expanded + ", folded for its id " + sameCollapsed
			+ ", unfolded again " + new ExposedPropertyGroup { Id = 7 }.Expanded);
	}

	static void ContextMenu(MonoBehaviour target, string item)
	{
		target.GetType().GetMethod(item, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
	}

	/// <summary>A touch as the GUI sees it: its position from the top of the screen, and its movement over this frame.</summary>
	static void Touches(TextWriter output)
	{
		var touch = new Touch { position = new Vector2(100f, 50f), deltaPosition = new Vector2(10f, 0f), deltaTime = Time.deltaTime * 2f };
		output.WriteLine("GUIHelpers: touch at " + touch.GetGUIPosition() + " in the GUI, moved " + touch.FixedTouchDelta() + " this frame");
	}
}
