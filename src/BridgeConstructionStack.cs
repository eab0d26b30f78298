/*
 * Records construction steps as a stack whose entries carry a group id, so PerformLastStep pops
 * the newest step together with every adjacent older step that shares its id. Add gives each step
 * a fresh id unless StartGroup has raised the request count. While the count is raised, steps
 * share the current id until matching EndGroup calls bring the count back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class BridgeConstructionStack
{
	class BridgeConstructionStepWithMetaInfo
	{
		public readonly BridgeConstructionStep step;
		public readonly int groupId;
		
		public BridgeConstructionStepWithMetaInfo(BridgeConstructionStep step, int groupId)
		{
			this.step = step;
			this.groupId = groupId;
		}
	}
	
	
	int _currentGroupID = 0;
	int _groupRequestCount = 0;
	List<BridgeConstructionStepWithMetaInfo> _steps = new List<BridgeConstructionStepWithMetaInfo>();
	
	public int Count
	{
		get
		{
			return _steps.Count;
		}
	}
	
	public void Add(BridgeConstructionStep step)
	{
		if(_groupRequestCount == 0)
		{
			// create a new ascending group id only if a group is not explicitly requested.
			// by default all steps are executed each one separately. 
			// A group allows to execute several steps in one Perform call.
			_currentGroupID++;
		}
		
		BridgeConstructionStepWithMetaInfo toAddInfo = new BridgeConstructionStepWithMetaInfo(step, _currentGroupID);
		_steps.Add(toAddInfo);
	}
	
	
	/// <summary>
	/// Pops from the end, so steps run newest first. With ids 1,2,2 it performs both id-2 steps and
	/// leaves id 1. Returns false when the stack is empty.
	/// </summary>
	public bool PerformLastStep()
	{
		if(_steps.Count > 0)
		{
			int lastStepIndex = _steps.Count - 1;
			int lastGroupId = _steps[lastStepIndex].groupId;
			// loop over all items of the same group
			do
			{
				_steps[lastStepIndex].step.Perform();
				_steps.RemoveAt(lastStepIndex);
				lastStepIndex--;
			}while (lastStepIndex >= 0 && _steps[lastStepIndex].groupId == lastGroupId);
			
			return true;
		}
		return false;
	}
	
	public void Clear()
	{
		_currentGroupID = 0;
		_groupRequestCount = 0;
		_steps.Clear();
	}
	
	/// <summary>
	/// With addToLastGroup, later steps reuse the id of the last added step, unless no id has been
	/// issued yet.
	/// </summary>
	public void StartGroup(bool addToLastGroup = false)
	{
		_groupRequestCount++;
		if(addToLastGroup == false || _currentGroupID == 0)
		{
			_currentGroupID++;
		}
	}
	
	public void EndGroup()
	{
		if(_groupRequestCount > 0)
		{
			_groupRequestCount--;
		}
		else
		{
			Debug.LogWarning("_currentGroupID <= 0 ");
		}
	}
	
	/// <summary>
	/// Shallow copy: the clone owns a new list but holds the same entry objects.
	/// </summary>
	public BridgeConstructionStack Clone()
	{
		BridgeConstructionStack theClone = new BridgeConstructionStack();
		
		theClone._currentGroupID = _currentGroupID;
		theClone._groupRequestCount = _groupRequestCount;
		
		for(int i = 0; i < _steps.Count; i++)
		{
			theClone._steps.Add(_steps[i]);
		}
		
		return theClone;
	}
	
	public Vector2? GetLastTriggeredByTap()
	{
		if(_steps.Count > 0)
		{
			BridgeConstructionStepWithMetaInfo stepWithMetaInfo = _steps[_steps.Count - 1];
			return stepWithMetaInfo.step.triggeredByTap;
		}
		
		return null;
	}
}
