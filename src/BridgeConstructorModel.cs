/// <summary>
/// The game's model namespace; AdjustWaterQuality imports it.
/// </summary>
namespace BridgeConstructorModel
{
}
