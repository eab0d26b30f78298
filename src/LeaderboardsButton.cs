/*
 * Opens the gamers network leaderboard view when this button is clicked, passing null.
 */
using TordeRel.GamersNetwork;
using UnityEngine;

public class LeaderboardsButton : Button
{

    protected override void OnClicked()
    {
        GamersNetwork.ShowLeaderboard(null);
    }
}
