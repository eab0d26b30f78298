/// <summary>
/// A way of controlling the vehicle: the factors it reads from the player's input.
/// </summary>
public interface IControlVariant
{
	float GetThrottleBrakeFactor();
	float GetAirControlTranslationFactor();
	float GetAirControlRotationFactor();
	float GetAirControlAngularAccelerationFactor();
}
