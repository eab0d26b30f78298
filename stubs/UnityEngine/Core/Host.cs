// Stand-in for the Unity engine: the frame loop, driven by the host program (not part of Unity's API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Host-only API: runs frames, registers scenes and prefabs, resets the engine between tests.
	/// </summary>
	public static class Host
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static string pendingScene;
		static float frameDeltaTimeValue = 1f / 60f;

		/// <summary>Duration of one frame in unscaled seconds (default 1/60).</summary>
		public static float frameDeltaTime
		{
			get { return frameDeltaTimeValue; }
			set { frameDeltaTimeValue = value; }
		}

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>
		/// One frame: time advances; pending Starts; fixed steps (FixedUpdate, WaitForFixedUpdate coroutines,
		/// Physics.Simulate); Update; coroutines; invokes; LateUpdate; OnGUI; WaitForEndOfFrame coroutines; end-of-frame
		/// destruction; a pending scene load; Input's down/up flags cleared.
		/// </summary>
		public static void RunFrame()
		{
			Time.frameCountValue++;
			float realDelta = frameDeltaTimeValue;
			Time.unscaledDeltaTimeValue = realDelta;
			Time.unscaledTimeValue += realDelta;
			Time.realtimeValue += realDelta;
			Time.deltaTimeValue = Mathf.Min(realDelta, Time.maximumDeltaTime) * Time.timeScale;
			Time.timeValue += Time.deltaTimeValue;
			Input.BeginFrame();

			RunStarts();

			while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-5f)
			{
				Time.fixedTimeValue += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					CallOnStarted("FixedUpdate");
					Coroutines.Resume(Coroutines.Phase.FixedUpdate);
					try
					{
						Physics.Simulate(Time.fixedDeltaTime);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				finally
				{
					Time.inFixedStep = false;
				}
			}

			CallOnStarted("Update");
			Coroutines.Resume(Coroutines.Phase.AfterUpdate);
			Invokes.Run();
			CallOnStarted("LateUpdate");
			CallOnStarted("OnGUI");
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			Lifecycle.ProcessPendingDestroys();
			LoadPendingScene();
			Input.EndFrame();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				RunFrame();
			}
		}

		/// <summary>Runs as many frames as cover the given unscaled seconds.</summary>
		public static void RunSeconds(float seconds)
		{
			RunFrames(Mathf.CeilToInt(seconds / frameDeltaTimeValue - 1e-4f));
		}

		/// <summary>Start for every awake, active and enabled script that has not started yet (also those woken meanwhile).</summary>
		static void RunStarts()
		{
			bool any = true;
			for (int pass = 0; any && pass < 100; pass++)
			{
				any = false;
				foreach (MonoBehaviour mb in Lifecycle.AllBehaviours())
				{
					if (!mb.started && mb.enabledState && !mb.isDestroyed && !mb.isDestroying && !Lifecycle.IsDestroyDue(mb))
					{
						mb.started = true;
						any = true;
						Lifecycle.Send(mb, "Start");
					}
				}
			}
		}

		/// <summary>Calls a per-frame message on every started, active and enabled script.</summary>
		static void CallOnStarted(string message)
		{
			foreach (MonoBehaviour mb in Lifecycle.AllBehaviours())
			{
				if (mb.started && mb.enabledState && !mb.isDestroyed && !mb.isDestroying)
				{
					Lifecycle.Send(mb, message);
				}
			}
		}

		/// <summary>Registers a scene builder for Application.LoadLevel; its index is the registration order.</summary>
		public static void RegisterScene(string name, Action build)
		{
			for (int i = 0; i < scenes.Count; i++)
			{
				if (scenes[i].Key == name)
				{
					scenes[i] = new KeyValuePair<string, Action>(name, build);
					return;
				}
			}
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < scenes.Count; i++)
			{
				if (scenes[i].Key == name)
				{
					return i;
				}
			}
			return -1;
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		/// <summary>Destroys the roots not kept by DontDestroyOnLoad, then runs the registered builder.</summary>
		static void LoadPendingScene()
		{
			if (pendingScene == null)
			{
				return;
			}
			string name = pendingScene;
			pendingScene = null;
			int index = SceneIndex(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Lifecycle.DestroyRoots(false);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			try
			{
				scenes[index].Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			foreach (MonoBehaviour mb in Lifecycle.AllBehaviours())
			{
				if (mb.awoken && !mb.isDestroyed)
				{
					Lifecycle.Send(mb, "OnLevelWasLoaded", index, true);
				}
			}
		}

		/// <summary>
		/// Turns a hierarchy into a prefab asset: out of the scene (never active in hierarchy, not found by lookups,
		/// kept by level loads), while its copies from Instantiate are active. Build it inactive, then call this.
		/// </summary>
		public static void MakePrefab(GameObject root)
		{
			root.isPrefabAsset = true;
			Lifecycle.Refresh(root);
			root.activeSelfValue = true;
		}

		/// <summary>Names a layer for LayerMask.NameToLayer.</summary>
		public static void DefineLayer(int layer, string name)
		{
			LayerMask.layerNames[layer] = name;
		}

		/// <summary>Sends OnApplicationQuit to every awake script.</summary>
		public static void Quit()
		{
			SendToAwake("OnApplicationQuit", null, false);
		}

		/// <summary>Sends OnApplicationPause(paused) to every awake script.</summary>
		public static void Pause(bool paused)
		{
			SendToAwake("OnApplicationPause", paused, true);
		}

		static void SendToAwake(string message, object argument, bool hasArgument)
		{
			foreach (MonoBehaviour mb in Lifecycle.AllBehaviours())
			{
				if (mb.awoken && !mb.isDestroyed)
				{
					Lifecycle.Send(mb, message, argument, hasArgument);
				}
			}
		}

		/// <summary>
		/// Between tests: destroys every object (kept ones too), drops pending destroys, coroutines, invokes and a
		/// pending load; resets Time, Input, Screen, Application state, layer names and queued GUI clicks; PlayerPrefs are read from
		/// their file again. Scene builders and registered resources stay.
		/// </summary>
		public static void Reset()
		{
			for (int pass = 0; pass < 10 && Lifecycle.roots.Count > 0; pass++)
			{
				Lifecycle.DestroyRoots(true);
			}
			pendingScene = null;
			Lifecycle.ClearPendingDestroys();
			Coroutines.Clear();
			Invokes.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			LayerMask.Reset();
			PlayerPrefs.Reset();
			GUI.ClearClicks();
			frameDeltaTimeValue = 1f / 60f;
			quitRequested = false;
		}
	}
}
