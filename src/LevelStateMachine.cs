/*
 * Holds the current level state and allows it to change only along the pairs in the static
 * transitions table. Components register LevelStateMachineTransitionAction callbacks with Add.
 * Assigning state checks the table, runs every registered callback whose from/to pair matches, in
 * ascending order, then stores the new state and calls SetChanged. AwakeEx picks an initial Start*
 * state from the level loader and the level list. Start then leaves that state through the setter,
 * so callbacks registered for the start transitions fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

/// <summary>
/// One allowed edge of the state graph; IsValidTransition scans an array of these for an exact
/// from/to match.
/// </summary>
public struct LevelStateMachineTransition
{
	public LevelState from;
	public LevelState to;

	public LevelStateMachineTransition(LevelState from, LevelState to)
	{
		this.from = from;
		this.to = to;
	}
}

/// <summary>
/// A callback bound to one from/to pair; order sets its position in the sorted list, and lower
/// values run first.
/// </summary>
public class LevelStateMachineTransitionAction
{
	public LevelState from;
	public LevelState to;
	public Action action;
	public int order;

	public LevelStateMachineTransitionAction(LevelState from, LevelState to, Action action, int order = 0)
	{
		this.from = from;
		this.to = to;
		this.action = action;
		this.order = order;
	}
}

public class LevelStateMachine : InitializationBehaviour
{
	public LevelState state
	{
		get { return _state; }
		set
		{
			LevelState oldState = _state;
			LevelState newState = value;

			// An invalid assignment is logged and ignored: no callback runs and _state keeps its
			// old value.
			if (!IsValidTransition(oldState, newState))
			{
				Debug.LogError("Invalid LevelStateMachine transition " + oldState + " -> " + newState + "!");
				return;
			}
			// Callbacks run while _state still holds the old state, so they read the state being
			// left; the list is already sorted by order in Add.
			for (int i = 0; i < actions.Count; i++)
			{
				LevelStateMachineTransitionAction action = actions[i];
				if (action.from == oldState && action.to == newState)
				{
					action.action.Invoke();
				}
			}
			
			// SetChanged comes last, so observers see the new state only after every matching
			// callback has finished.
			_state = newState;
			SetChanged();
		}
	}
	private LevelState _state;

	/// <summary>
	/// Start* states appear only as sources here, so they can only be reached as the initial state
	/// set in AwakeEx. Drive -&gt; Drive is listed, so assigning Drive while in Drive is accepted
	/// and fires its callbacks.
	/// </summary>
	public static LevelStateMachineTransition[] transitions = new LevelStateMachineTransition[]
	{
		new LevelStateMachineTransition(LevelState.StartDrive, LevelState.Drive),
		new LevelStateMachineTransition(LevelState.StartBuild, LevelState.Build),
		new LevelStateMachineTransition(LevelState.StartReplay, LevelState.Replay),
		new LevelStateMachineTransition(LevelState.Build, LevelState.Drive),
		new LevelStateMachineTransition(LevelState.Build, LevelState.Replay),
		new LevelStateMachineTransition(LevelState.Build, LevelState.Simulate),
		new LevelStateMachineTransition(LevelState.Simulate, LevelState.Build),
		new LevelStateMachineTransition(LevelState.Drive, LevelState.Drive),
		new LevelStateMachineTransition(LevelState.Drive, LevelState.Build),
		new LevelStateMachineTransition(LevelState.Drive, LevelState.Replay),
		new LevelStateMachineTransition(LevelState.Drive, LevelState.LevelFinish),
		new LevelStateMachineTransition(LevelState.LevelFinish, LevelState.Build),
		new LevelStateMachineTransition(LevelState.LevelFinish, LevelState.Drive),
		new LevelStateMachineTransition(LevelState.LevelFinish, LevelState.LevelFinishReplay),
		new LevelStateMachineTransition(LevelState.Replay, LevelState.Build),
		new LevelStateMachineTransition(LevelState.Replay, LevelState.Drive),
		new LevelStateMachineTransition(LevelState.LevelFinishReplay, LevelState.LevelFinish)
	};

	/// <summary>
	/// Every LevelState value, in enum declaration order.
	/// </summary>
	public static LevelState[] states = Enum.GetValues(typeof(LevelState)).Cast<LevelState>().ToArray();
	private List<LevelStateMachineTransitionAction> actions = new List<LevelStateMachineTransitionAction>();


	private LevelLoader levelLoader;
	private Levels levels;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out levelLoader), GetService(out levels));

		// A null levelLoadIntention means the scene was not entered through the loader, so the
		// scene name is matched against the configured levels.
		if (levelLoader.levelLoadIntention == null)
		{
			// editor
			string currentLevelName = Application.loadedLevelName;
			Level currentLevel = levels.levels.FirstOrDefault(x => x.configuration.scene == currentLevelName);
			if (currentLevel != null)
			{
				if (currentLevel.configuration.onlyDriving)
				{
					_state = LevelState.StartDrive;
				}
				else
				{
					_state = LevelState.StartBuild;
				}
			}
			else
			{
				// A scene that matches no configured level defaults to building.
				_state = LevelState.StartBuild;
			}
		}
		else
		{
			// replay
			_state = LevelState.StartReplay;
		}
	}

	/// <summary>
	/// Leaves the Start* state through the state setter so the start transitions' callbacks run;
	/// any other state is left unchanged.
	/// </summary>
	private void Start()
	{
		if (_state == LevelState.StartBuild)
		{
			state = LevelState.Build;
		}
		else if (_state == LevelState.StartDrive)
		{
			state = LevelState.Drive;
		}
		else if (_state == LevelState.StartReplay)
		{
			state = LevelState.Replay;
		}
	}

	/// <summary>
	/// An insert is skipped silently when Contains finds the same delegate on the same pair. An
	/// invalid pair is logged with the delegate's target type and method name and is not stored.
	/// List.Sort is not stable, so callbacks with equal order have no guaranteed relative order.
	/// </summary>
	public void Add(LevelStateMachineTransitionAction action)
	{
		// A duplicate is the same delegate for the same transition; one method may be registered
		// for several transitions.
		if (!Contains(action))
		{
			if (!IsValidTransition(action.from, action.to))
			{
				Debug.LogError("Invalid LevelStateMachine transition " + action.from + " -> " + action.to + " for " + action.action.Target.GetType() + "." + action.action.Method.Name + "!");
				return;
			}
			
			actions.Add(action);
			actions.Sort((LevelStateMachineTransitionAction a, LevelStateMachineTransitionAction b) => a.order.CompareTo(b.order));
		}
	}

	/// <summary>
	/// Removes the delegate from every transition it was registered for.
	/// </summary>
	public void Remove(Action action)
	{
		// Matching uses delegate equality, so every entry wrapping an equal delegate is removed,
		// whatever its pair or order.
		actions.RemoveAll(a => a.action == action);
	}

	private bool Contains(LevelStateMachineTransitionAction action)
	{
		return actions.Any(a => a.from == action.from && a.to == action.to && a.action == action.action);
	}

	/// <summary>
	/// Linear search of the static table; the result never depends on the current state.
	/// </summary>
	public static bool IsValidTransition(LevelState from, LevelState to)
	{
		for (int i = 0; i < transitions.Length; i++)
		{
			LevelStateMachineTransition transition = transitions[i];
			if (transition.from == from && transition.to == to)
			{
				return true;
			}
		}
		return false;
	}
}
