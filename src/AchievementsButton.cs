/*
 * Opens the gamers network achievements view when this button is clicked.
 */
using TordeRel.GamersNetwork;
using UnityEngine;
using TordeRel;

public class AchievementsButton : Button
{

    protected override void OnClicked()
    {
        GamersNetwork.ShowAchievements();
    }
}
