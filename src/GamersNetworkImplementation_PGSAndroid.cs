// Stand-in for the game's wrapper over Google Play Games Services: a sign-in service is not rebuilt here, so it
// behaves as the debug gamers network.

/// <summary>
/// The gamers network of the Google Play edition.
/// </summary>
public class GamersNetworkImplementation_PGSAndroid : GamersNetworkImplementation_Debug
{
}
