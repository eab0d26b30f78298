using System.Collections;
using TordeRel;
using UnityEngine;

/// <summary>
/// Base of the bridge's joints and links: finds the BridgeController, holds the element's
/// transform and rigidbody, and switches its physics on and off.
/// </summary>
public abstract class BridgeConstructionElement : InitializationBehaviour
{
	public Material Material_Highlighted;

	protected BridgeController bridgeController;
	protected Transform _transform;
	protected Rigidbody _rigidbody;

	/// <summary>
	/// A preview element shown while the player drags a new link; it is not part of the bridge.
	/// </summary>
	public bool IsBuildingUIElement { get; set; }

	public virtual bool isBatchable
	{
		get { return false; }
	}

	public abstract float GetMass();

	protected override IEnumerable AwakeEx()
	{
		_transform = transform;
		_rigidbody = rigidbody;
		return WaitAll(base.AwakeEx(), GetService(out bridgeController));
	}

	/// <summary>
	/// Called from Start: the element waits, kinematic, until the simulation runs; a simulation
	/// that already runs has set up its rigidbody.
	/// </summary>
	protected void _InitConstructionElement()
	{
		if (bridgeController == null || !bridgeController.isSimulationRunning)
			EnableRigidbody(false, false);
	}

	/// <summary>
	/// With enable the rigidbody moves (the bridge's own forces replace gravity); without it the
	/// element stays where it is. Simulation running or not, a disabled body keeps still.
	/// </summary>
	public void EnableRigidbody(bool enable, bool simulationRunning = true)
	{
		if (_rigidbody == null)
			return;
		_rigidbody.useGravity = false;
		_rigidbody.isKinematic = !(enable && simulationRunning);
		if (_rigidbody.isKinematic)
		{
			_rigidbody.velocity = Vector3.zero;
			_rigidbody.angularVelocity = Vector3.zero;
		}
	}

	internal virtual void _OnSelect()
	{
	}

	internal virtual void _OnDeselect()
	{
	}
}
