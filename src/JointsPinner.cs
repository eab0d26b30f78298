/*
 * Draws a cheat-GUI toggle in Build mode that sets the global flag for pinning all joints.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class JointsPinner : InitializationBehaviour
{
    private LevelStateMachine ingame;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out ingame)
        );
    }

    private void OnGUI()
    {
        if (!Cheat.Instance.isGuiVisible)
            return;

        if (!isVisible)
            return;

        float xFactor = StuntsScreen.GetXFactor();

		// The button starts three quarters across the screen and is 200 units wide, scaled by the
		// screen's x factor.
		Rect rect = new Rect(Screen.width * 0.75f, 0, 200 * xFactor, 40);
        BridgeJoint.pinAllJoints = GUI.Toggle(rect, BridgeJoint.pinAllJoints, "Pin Joints");
    }

    private bool isVisible
    {
        get
        {
            return ingame.state == LevelState.Build;
        }
    }
}
