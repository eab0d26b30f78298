using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;
using System.Collections;

public class GamersNetworkLogInButton : Button
{
    GamersNetworkInitializer gamersNetworkInitializer;

    protected override IEnumerable AwakeEx()
    {
        // Wait till awake of services referenced in this class
        return WaitAll(base.AwakeEx(), GetService(out gamersNetworkInitializer));
    }

    /// <summary>
    /// Stores DontStart before initializing, so a successful login can then record Start.
    /// </summary>
    protected override void OnClicked()
    {
        // prevent automatic login on next start, since the player logs in
        // explicitly this time
        gamersNetworkInitializer.OnGamersNetworkButtonClicked();
        GamersNetwork.Initialize();
    }
}
