/*
 * Checks the gamers network every frame and shows its element while a player is authenticated.
 */
using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;

public class IsGamersNetworkLoggedInVisibility : Visibility
{
    private void Update()
    {
        SetVisible(GamersNetwork.Instance.isPlayerAuthenticated);
    }
}
