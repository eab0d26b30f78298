/*
 * Plays the vehicle's audio through the drive-mode audio controller. The engine starts on the
 * first positive throttle after enabling, and each frame its pitch and volume follow smoothed
 * speed and throttle. Landing and collisions with anything outside the vehicle's own layers play
 * one-shot sounds. Explosion, level finish and disabling stop the engine sounds, and clearing
 * throttleStarted lets the next throttle start them again.
 */
using UnityEngine;
using TordeRel;
using System.Collections;

public class VehicleSounds : InitializationBehaviour
{
	public string startingSound;
	public string runningSound;
	public string reachedGoalSound;
	public string explodedSound;

	public float runningSoundMaxPitch = 1.5f;
	public float runningSoundMinPitch = 1f;

	public float runningSoundMaxVolume = 1f;
	public float runningSoundMinVolume = 0.65f;

	private Vehicle vehicle;
	private DriveModeAudioController driveModeAudioController;
	private ThrottleBrakeInput throttleBrakeInput;
	private LevelStateMachine levelStateMachine;
	private TordeRel.Explosion explosion;

	private bool throttleStarted;
	private AudioObject vehicleRunningSound;

	private float throttleSmoothVelocity;
	private float currentThrottleFactor;
	private bool previousGroundContact;
	private float maxEngineVolume;
	private float pitchVariation;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			this.GetService(out explosion),
			this.GetService(out driveModeAudioController),
			this.GetService(out vehicle),
			this.GetService(out throttleBrakeInput),
			this.GetService(out levelStateMachine)
		);
		if (vehicle != null)
		{
			// Subscribes only when the vehicle service was found.
			vehicle.WheelsContactedGround += OnWheelsGroundContact;
			vehicle.HasCollidedWithSomething += OnVehicleCollision;
		}
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (HasChanged(levelStateMachine) && levelStateMachine.state == LevelState.LevelFinish)
		{
			StopSounds();
		}
	}

	void OnWheelsGroundContact()
	{
		driveModeAudioController.Play("VehicleWheelsGroundContact");
	}

	private void OnVehicleCollision(Collision collision)
	{
		if (collision.gameObject.layer != LayerMask.NameToLayer("Vehicle") &&
			collision.gameObject.layer != LayerMask.NameToLayer("VehicleWheel"))
		{
			driveModeAudioController.Play("VehicleCollision");
		}
	}

	void Update()
	{
		// The running sound's volume at start becomes the ceiling that ModifyEnginePitch scales
		// down from.
		if ((!throttleStarted) && throttleBrakeInput.throttleBrakeValue > 0f)
		{
			throttleStarted = true;
			driveModeAudioController.Play(startingSound, transform);
			vehicleRunningSound = driveModeAudioController.Play(runningSound, transform);
			if (vehicleRunningSound != null)
			{
				maxEngineVolume = vehicleRunningSound.volume;
			}
			currentThrottleFactor = 0;
			throttleSmoothVelocity = 0;
			previousGroundContact = true;

		}

		if (throttleStarted)
		{
			ModifyEnginePitch();
		}
	}

	private void ModifyEnginePitch()
	{
		// Speed maps over 0..60 and throttle is clamped to 0..1; their product is the target. For
		// example, speed 30 and full throttle give 0.5.
		float pitchSpeedRange = Mathf.InverseLerp(0f, 60f, vehicle.centerOfMassVelocity.magnitude);
		float pitchThrottleRange = Mathf.InverseLerp(0f, 1f,
			Mathf.Clamp(throttleBrakeInput.throttleBrakeValue, 0f, 1f));
		pitchThrottleRange *= pitchSpeedRange;

		// Any change in ground contact resets the smoothing velocity, and landing also drops the
		// factor to 0, so the pitch climbs back over the 2 s smooth time.
		if ((previousGroundContact && !vehicle.hasGroundContact) || (!previousGroundContact && vehicle.hasGroundContact))
		{
			throttleSmoothVelocity = 0f;
		}

		if (!previousGroundContact && vehicle.hasGroundContact)
		{
			currentThrottleFactor = 0f;
		}

		currentThrottleFactor = Mathf.SmoothDamp(currentThrottleFactor, pitchThrottleRange, ref throttleSmoothVelocity, 2f );

		float pitch = Mathf.Lerp(runningSoundMinPitch, runningSoundMaxPitch, currentThrottleFactor);
		// Adds a slow wobble of at most 5% to the pitch.
		pitch *= (1f + Mathf.Sin(Time.time) * Mathf.Cos(Time.time * 0.3f) * 0.05f);
		float volume = maxEngineVolume * Mathf.Lerp(runningSoundMinVolume, runningSoundMaxVolume, currentThrottleFactor);

		if (vehicleRunningSound != null)
		{
			vehicleRunningSound.pitch = pitch;
			vehicleRunningSound.volume = volume;
		}

		previousGroundContact = vehicle.hasGroundContact;

	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		explosion.Exploded += OnExploded;
		throttleStarted = false;
	}

	protected override void OnDisableEx()
	{
		base.OnDisableEx();
		throttleStarted = false;
		StopSounds();
		if (explosion != null)
		{
			explosion.Exploded -= OnExploded;
		}
	}

	void OnExploded()
	{
		StopSounds();
		driveModeAudioController.Play(explodedSound, transform);
	}

	private void StopSounds()
	{
		// Clearing the flag makes Update restart the engine sounds on the next positive throttle.
		throttleStarted = false;

		driveModeAudioController.Stop(startingSound);
		driveModeAudioController.Stop(runningSound);
		driveModeAudioController.Stop(explodedSound);
	}
}
