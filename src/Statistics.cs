/*
 * Holds the player's lifetime counters as protobuf fields. Every setter raises its own event, even
 * when the value does not change.
 */
using System;
using ProtoBuf;

/// <summary>
/// Lifetime counters of the player, kept in the profile. Each setter raises its change event.
/// </summary>
[ProtoContract]
public class Statistics
{
	public event Action FlipsChanged;
	public event Action PickupDestructionsChanged;
	public event Action CollectedGreenStarsChanged;
	public event Action DestructionScoreChanged;
	public event Action RedExplosiveBarrelsDestroyedChanged;
	public event Action AirTimeChanged;

	/// <summary>
	/// The member numbers identify the fields in stored profiles; renumbering them would make older
	/// saved data read into the wrong fields.
	/// </summary>
	[ProtoMember(1)]
	private int _flips;

	[ProtoMember(2)]
	private int _pickupDestructions;

	[ProtoMember(3)]
	private int _collectedGreenStars;

	[ProtoMember(4)]
	private int _destructionScore;

	[ProtoMember(5)]
	private int _redExplosiveBarrelsDestroyed;

	[ProtoMember(6)]
	private long _airTimeTicks;

	public int flips
	{
		get { return _flips; }
		set
		{
			_flips = value;
			Raise(FlipsChanged);
		}
	}

	public int pickupDestructions
	{
		get { return _pickupDestructions; }
		set
		{
			_pickupDestructions = value;
			Raise(PickupDestructionsChanged);
		}
	}

	public int collectedGreenStars
	{
		get { return _collectedGreenStars; }
		set
		{
			_collectedGreenStars = value;
			Raise(CollectedGreenStarsChanged);
		}
	}

	public int destructionScore
	{
		get { return _destructionScore; }
		set
		{
			_destructionScore = value;
			Raise(DestructionScoreChanged);
		}
	}

	public int redExplosiveBarrelsDestroyed
	{
		get { return _redExplosiveBarrelsDestroyed; }
		set
		{
			_redExplosiveBarrelsDestroyed = value;
			Raise(RedExplosiveBarrelsDestroyedChanged);
		}
	}

	public TimeSpan airTime
	{
		get { return new TimeSpan(_airTimeTicks); }
		set
		{
			_airTimeTicks = value.Ticks;
			Raise(AirTimeChanged);
		}
	}

	private static void Raise(Action changed)
	{
		// Raising an event with no subscribers does nothing.
		if (changed != null)
		{
			changed();
		}
	}
}
