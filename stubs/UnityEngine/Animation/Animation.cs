// Stand-in for the Unity engine: legacy animation clips and states advanced by the frame clock; no curves are applied.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		ClampForever = 8
	}

	/// <summary>A clip is its length and wrap mode here (length is settable for scene building).</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode;
	}

	/// <summary>A clip's playback on an Animation; reading it first brings the Animation up to the clock.</summary>
	public class AnimationState
	{
		internal Animation owner;
		internal float timeValue;
		internal bool enabledValue;

		public string name;
		public AnimationClip clip;
		public float weight = 1f;
		public int layer;
		public WrapMode wrapMode;

		public float time
		{
			get
			{
				owner.CatchUp();
				return timeValue;
			}
			set
			{
				owner.CatchUp();
				timeValue = value;
			}
		}

		public bool enabled
		{
			get
			{
				owner.CatchUp();
				return enabledValue;
			}
			set
			{
				owner.CatchUp();
				enabledValue = value;
			}
		}

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	/// <summary>
	/// States by name. Play starts a state from time 0 (unless it already plays) and stops the
	/// others on its layer. While enabled, playing states follow the frame clock (Time.time, caught up
	/// whenever state is read) and those that do not repeat stop at their end.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		float lastClock;

		public AnimationClip clip;
		public bool playAutomatically = true;

		public AnimationState this[string name]
		{
			get
			{
				CatchUp();
				return states.Find(s => s.name == name);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			AnimationState state = new AnimationState();
			state.owner = this;
			state.name = newName;
			state.clip = clip;
			state.wrapMode = clip.wrapMode;
			states.Add(state);
		}

		public void RemoveClip(AnimationClip clip)
		{
			states.RemoveAll(s => s.clip == clip);
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		/// <summary>Plays the default clip (added as a state if missing).</summary>
		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			if (this[clip.name] == null)
			{
				AddClip(clip, clip.name);
			}
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (other != state && other.layer == state.layer)
				{
					other.enabledValue = false;
					other.timeValue = 0f;
				}
			}
			if (!state.enabledValue)
			{
				state.timeValue = 0f;
				state.enabledValue = true;
			}
			state.weight = 1f;
			return true;
		}

		public void Stop()
		{
			CatchUp();
			foreach (AnimationState state in states)
			{
				state.enabledValue = false;
				state.timeValue = 0f;
			}
		}

		/// <summary>Would apply the enabled states' curves at their times; clips carry none here.</summary>
		public void Sample()
		{
		}

		/// <summary>Advances the playing states by the clock time since the last call, while enabled.</summary>
		internal void CatchUp()
		{
			float now = Time.time;
			float step = now - lastClock;
			lastClock = now;
			if (step <= 0f || !isActiveAndEnabled)
			{
				return;
			}
			foreach (AnimationState state in states)
			{
				if (!state.enabledValue)
				{
					continue;
				}
				state.timeValue += step;
				if ((state.wrapMode == WrapMode.Once || state.wrapMode == WrapMode.Default) && state.timeValue >= state.length)
				{
					state.enabledValue = false;
					state.timeValue = 0f;
				}
			}
		}
	}

	/// <summary>Holds the speed; no state machine runs.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
		}
	}
}
