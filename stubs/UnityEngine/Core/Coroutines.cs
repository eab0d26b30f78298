// Stand-in for the Unity engine: coroutines, yield instructions and delayed invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Waits the given seconds of scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Resumes after the next FixedUpdate.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>Resumes at the end of the frame, after OnGUI.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine; yield it from another coroutine to wait for it to finish.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			None,
			NextFrame,
			Seconds,
			FixedUpdate,
			EndOfFrame,
			Coroutine
		}

		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Wait wait;
		internal int yieldFrame;
		internal float resumeTime;
		internal Coroutine waitFor;

		internal Coroutine()
		{
		}
	}

	internal static class Coroutines
	{
		internal enum Phase
		{
			AfterUpdate,
			FixedUpdate,
			EndOfFrame
		}

		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine();
			c.owner = owner;
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		static void Step(Coroutine c)
		{
			c.wait = Coroutine.Wait.None;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, c.owner);
					Finish(c);
					return;
				}
				if (c.done)
				{
					return;
				}
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					c.stack.Push((IEnumerator)yielded);
					continue;
				}
				var other = yielded as Coroutine;
				if (other != null)
				{
					if (other.done)
					{
						continue;
					}
					c.wait = Coroutine.Wait.Coroutine;
					c.waitFor = other;
					return;
				}
				c.yieldFrame = Time.frameCount;
				if (yielded is WaitForSeconds)
				{
					c.wait = Coroutine.Wait.Seconds;
					c.resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
				}
				else if (yielded is WaitForFixedUpdate)
				{
					c.wait = Coroutine.Wait.FixedUpdate;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					c.wait = Coroutine.Wait.EndOfFrame;
				}
				else
				{
					// Every other yielded value, null included, resumes on the next frame in this
					// stub; Unity instead waits on some of them, for instance an AsyncOperation
					// until it has finished.
					c.wait = Coroutine.Wait.NextFrame;
				}
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
			ResumeWaiters(c);
		}

		static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine w in running.ToArray())
			{
				if (!w.done && w.wait == Coroutine.Wait.Coroutine && w.waitFor == finished)
				{
					w.waitFor = null;
					Step(w);
				}
			}
		}

		internal static void Stop(Coroutine c)
		{
			if (c.done)
			{
				return;
			}
			c.done = true;
			running.Remove(c);
			ResumeWaiters(c);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			var stopped = new List<Coroutine>();
			foreach (Coroutine c in running.ToArray())
			{
				if (ReferenceEquals(c.owner, owner))
				{
					c.done = true;
					running.Remove(c);
					stopped.Add(c);
				}
			}
			foreach (Coroutine c in stopped)
			{
				ResumeWaiters(c);
			}
		}

		internal static void Clear()
		{
			foreach (Coroutine c in running)
			{
				c.done = true;
			}
			running.Clear();
		}

		/// <summary>Resumes the coroutines whose wait ends in this phase of the frame.</summary>
		internal static void Resume(Phase phase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				bool due;
				switch (phase)
				{
					case Phase.FixedUpdate:
						due = c.wait == Coroutine.Wait.FixedUpdate;
						break;
					case Phase.EndOfFrame:
						due = c.wait == Coroutine.Wait.EndOfFrame;
						break;
					default:
						due = c.yieldFrame < Time.frameCount
							&& (c.wait == Coroutine.Wait.NextFrame || (c.wait == Coroutine.Wait.Seconds && Time.time >= c.resumeTime));
						break;
				}
				if (due)
				{
					Step(c);
				}
			}
		}
	}

	/// <summary>Pending MonoBehaviour.Invoke and InvokeRepeating calls.</summary>
	internal static class Invokes
	{
		class Pending
		{
			public MonoBehaviour target;
			public string methodName;
			public float time;
			public float repeatRate;
		}

		static readonly List<Pending> pending = new List<Pending>();

		internal static void Add(MonoBehaviour target, string methodName, float delay, float repeatRate)
		{
			if (Lifecycle.FindMethod(target.GetType(), methodName, false) == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			pending.Add(new Pending { target = target, methodName = methodName, time = Time.time + delay, repeatRate = repeatRate });
		}

		internal static void Cancel(MonoBehaviour target, string methodName)
		{
			pending.RemoveAll(p => ReferenceEquals(p.target, target) && (methodName == null || p.methodName == methodName));
		}

		internal static void Clear()
		{
			pending.Clear();
		}

		/// <summary>Calls every invoke that is due (each at most once per frame).</summary>
		internal static void Run()
		{
			foreach (Pending p in pending.ToArray())
			{
				if (!pending.Contains(p) || p.time > Time.time)
				{
					continue;
				}
				if (p.target.isDestroyed)
				{
					pending.Remove(p);
					continue;
				}
				if (p.repeatRate > 0f)
				{
					p.time += p.repeatRate;
				}
				else
				{
					pending.Remove(p);
				}
				MethodInfo m = Lifecycle.FindMethod(p.target.GetType(), p.methodName, false);
				Lifecycle.Invoke(p.target, m, null);
			}
		}
	}
}
