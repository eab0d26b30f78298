/*
 * Watches the vehicle's Z rotation on every physics step and adds up the signed change since the
 * last reset. When that sum passes stuntScorer.minFlipRotation and the current angle lies in the
 * front-flip or back-flip window, it queues a flip. Time spent off the ground is counted, rounded
 * down to whole seconds and queued as an AirTime stunt on landing. A soft landing, seen through
 * hasGroundContact, validates the queued stunts. A hit on a floor-like surface instead opens a
 * ground contact window that pauses flip tracking and invalidates queued stunts if it runs out
 * first.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class AirStuntDetector : StuntDetector
{
	public enum MovementDirections
	{
		Undefined,
		Clockwise,
		CounterClockwise,
	}

	#region Private Variables
	/// <summary>
	/// Last sampled Z Euler angle in degrees, as returned by eulerAngles (0 to 360).
	/// </summary>
	private float _angle;
	/// <summary>
	/// Signed sum of per-step angle deltas since the last ResetDetection; positive sums come from
	/// clockwise steps.
	/// </summary>
	private float _accumulatedAngle;

	private float airTime;
	private bool countAirTime;

	/// <summary>
	/// Seconds left before a pending landing is judged; above zero, flip tracking is paused.
	/// </summary>
	private float _groundContactWindow;
	private bool vehicleHasCollidedWithGround;
	/// <summary>
	/// Starts true, so the first step with ground contact runs the landing path and settles any
	/// queued stunts.
	/// </summary>
	private bool isAirborne = true;

	private AirStuntDetector.MovementDirections _movementDirection;

	private LevelStateMachine levelStateMachine;
	#endregion

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(out this.levelStateMachine));

		this._angle = this.GetCurrentAngle();
		this.ResetDetection();

		this.vehicle.HasCollidedWithSomething += this.OnVehicleCollision;

		// Cleared so flip tracking is not blocked before the first landing.
		this._groundContactWindow = 0.0f;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// reset detection on drive mode enter
		if (this.HasChanged(this.levelStateMachine) && this.levelStateMachine.state == LevelState.Drive)
		{
			this.ResetDetection();
			this._accumulatedAngle = 0;
			this.isAirborne = true;

			this.airTime = 0;
			this.countAirTime = false;

			this.stuntScorer.ClearAirStunts();
		}
	}

	private void OnVehicleCollision(Collision collision)
	{
		// Contacts with objects on the Vehicle layer never count as ground.
		if (collision.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
		{
			return;
		}

		foreach (ContactPoint contact in collision.contacts)
		{
			// A dot product above 0.5 means the contact normal is within 60 degrees of world up,
			// so only floor-like surfaces count.
			if (Vector3.Dot(Vector3.up, contact.normal) > 0.5f)
			{
				vehicleHasCollidedWithGround = true;
			}
		}
	}

	protected override void PreExplosionFixedUpdateDetector()
	{
		if (this.countAirTime && !this.vehicle.isExploded)
		{
			this.airTime += Time.fixedDeltaTime;
		}

		//landing with air stunts in slot - validated
		if (vehicleHasCollidedWithGround && isAirborne)
		{
			this.countAirTime = false;
			
			// Air time is rounded down, so 1.7 s queues a 1-second stunt worth 1 ×
			// airTimeScorePerSecond, while 0.9 s queues nothing and the time is kept.
			if (Mathf.FloorToInt(this.airTime) > 0)
			{
				int airTimeInSeconds = Mathf.FloorToInt(this.airTime);
				AirTime airTimeStunt = new AirTime { score = airTimeInSeconds * this.scoring.airTimeScorePerSecond, time = airTimeInSeconds };
				this.stuntScorer.QueueAirStunt(airTimeStunt);
				this.airTime = 0;
			}

			// The window only starts when none is running, so repeated hits during it do not
			// extend it.
			if (_groundContactWindow <= 0.0f)
			{
				_groundContactWindow = this.scoring.groundContactWindow;
			}

			vehicleHasCollidedWithGround = false;
			// Drops any partial rotation, so a flip cannot be completed from rotation built up
			// before the impact.
			this.ResetDetection();
		}

		// Count down groundContactWindow
		if (_groundContactWindow > 0.0f)
		{
			_groundContactWindow -= Time.fixedDeltaTime;

			// Window is over. Invalidate if there are queued air stunts
			if (this._groundContactWindow <= 0.0f)
			{
				if (stuntScorer.hasQueuedAirStunts)
				{
					stuntScorer.InvalidateAirStunts();
				}
				this.airTime = 0;
			}
		}

		// collision detection and air time detection
		if (this.vehicle.hasGroundContact)
		{
			// land after jump or a flip
			if (this.isAirborne)
			{
				if (Mathf.FloorToInt(airTime) > 0)
				{
					int airTimeInSeconds = Mathf.FloorToInt(this.airTime);
					AirTime airTimeStunt = new AirTime { score = airTimeInSeconds * this.scoring.airTimeScorePerSecond, time = airTimeInSeconds };
					this.stuntScorer.QueueAirStunt(airTimeStunt);
					this.airTime = 0;
				}

				// something after flip, but vehicle landed softly - validate
				if (this.stuntScorer.hasQueuedAirStunts)
				{
					this.stuntScorer.ValidateAirStunts();
				}

				this.ResetDetection();
				this.isAirborne = false;
				this.countAirTime = false;
				// Returning here skips flip tracking on the step the vehicle lands.
				return;
			}
		}
		else if (!this.isAirborne)
		{
			// recognize vehicle as being in air by ground contact lost
			this.isAirborne = true;
			this.countAirTime = true;

			this.airTime = 0;

			vehicleHasCollidedWithGround = false;
		}

		// no flipping if vehicle is exploded
		if (this.vehicle.isExploded)
		{
			return;
		}

		// no flipping if vehicle is waiting for results of landing
		if (_groundContactWindow > 0.0f)
		{
			return;
		}

		float currentAngle = this.GetCurrentAngle();
		// DeltaAngle gives the shortest signed difference, so going from 350 to 10 yields +20
		// rather than -340.
		float angleDelta = Mathf.DeltaAngle(_angle, currentAngle);

		// A zero delta leaves the previous direction unchanged.
		if (angleDelta > 0)
		{
			_movementDirection = AirStuntDetector.MovementDirections.Clockwise;
		}
		else if (angleDelta < 0)
		{
			_movementDirection = AirStuntDetector.MovementDirections.CounterClockwise;
		}

		_angle = currentAngle;
		_accumulatedAngle += angleDelta;

		// The clockwise case uses a window that includes its minimum; the counterclockwise case
		// below uses one that includes its maximum and needs the sum below -minFlipRotation.
		if (_movementDirection == AirStuntDetector.MovementDirections.Clockwise && IsAngleInRangeMinInclusive(_angle, stuntScorer.minFrontFlipAngle, stuntScorer.maxFrontFlipAngle) && _accumulatedAngle > stuntScorer.minFlipRotation)
		{
			Frontflip frontflip = new Frontflip { score = stuntScorer.frontFlipScore };
			stuntScorer.QueueAirStunt(frontflip);
			// Reset after queuing, so continued spinning must build up a full new minFlipRotation
			// before another flip is queued.
			this.ResetDetection();
		}
		else if (_movementDirection == AirStuntDetector.MovementDirections.CounterClockwise && IsAngleInRangeMaxInclusive(_angle, stuntScorer.minBackFlipAngle, stuntScorer.maxBackFlipAngle) && _accumulatedAngle < -stuntScorer.minFlipRotation)
		{
			Backflip backflip = new Backflip { score = stuntScorer.backFlipScore };
			stuntScorer.QueueAirStunt(backflip);
			this.ResetDetection();
		}
	}
	
	/// <summary>
	/// Half-open range [min, max).
	/// </summary>
	private bool IsAngleInRangeMinInclusive(float angle, float minAngleInclusive, float maxAngleExclusive)
	{
		return (angle >= minAngleInclusive && angle < maxAngleExclusive);
	}

	/// <summary>
	/// Half-open range (min, max].
	/// </summary>
	private bool IsAngleInRangeMaxInclusive(float angle, float minAngleExclusive, float maxAngleInclusive)
	{
		return (angle > minAngleExclusive && angle <= maxAngleInclusive);
	}

	protected override void ResetDetection()
	{
		this._accumulatedAngle = 0;
		this._movementDirection = AirStuntDetector.MovementDirections.Undefined;
	}

	private float GetCurrentAngle()
	{
		return this.vehicleRigidbody.rotation.eulerAngles.z;
	}

}
