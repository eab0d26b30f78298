/*
 * Signs the player out of the gamers network when this button is clicked.
 */
using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;

public class GamersNetworkLogOutButton : Button
{
    protected override void OnClicked()
    {
        GamersNetwork.Logout();
    }
}
