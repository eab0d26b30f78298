using TordeRel;

/// <summary>
/// Control scheme a level offers while driving; ControlVariantSelector enables the matching
/// component.
/// </summary>
public enum ControlVariantSetting
{
	NoControl,
	StartSpeed,
	ThrottleBrake,
	ThrottleBrakeAirControlRotation,
	ThrottleBrakeAirControlTranslation,
	ThrottleBrakeAirControlAngularAcceleration
}

/// <summary>
/// Per-scene level settings.
/// </summary>
public class LevelController : InitializationBehaviour
{
	public ControlVariantSetting controlsVariant = ControlVariantSetting.ThrottleBrake;
}
