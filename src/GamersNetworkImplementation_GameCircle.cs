// Stand-in for the game's wrapper over Amazon GameCircle: a sign-in service is not rebuilt here, so it behaves as
// the debug gamers network.

/// <summary>
/// The gamers network of the Amazon edition.
/// </summary>
public class GamersNetworkImplementation_GameCircle : GamersNetworkImplementation_Debug
{
}
