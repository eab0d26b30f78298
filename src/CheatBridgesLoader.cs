/*
 * Adds a cheat-menu section with one button per stored bridge. In Build mode, clicking a button
 * deserializes that bridge and replaces the current one through the controller. In any other state
 * the section shows only a notice. Each row takes 54 units of cursor space.
 */
using TordeRel;
using TordeRel.CheatGui;
using System.Collections;
using UnityEngine;
using Cursor = TordeRel.CheatGui.Cursor;

public class CheatBridgesLoader : InitializationBehaviour
{
    private Bridges bridges;
    private BridgeController bridgeController;
    private LevelStateMachine levelStateMachine;

    protected override IEnumerable AwakeEx()
    {
        // Found by scene search rather than as a service, before waiting on the services.
        bridges = FindObjectOfType<Bridges>();

        return WaitAll(
            base.AwakeEx(),
            GetService(out bridgeController),
            GetService(out levelStateMachine));
    }

    [CheatGuiCustomContent]
    private Cursor ListBridges(Cursor cursor)
    {
        if (levelStateMachine.state != LevelState.Build)
        {
            Rect position = cursor.Allocate(54);
            GUI.Label(position, "Not in Build Mode!");
            return cursor;
        }

        foreach (var bridge in bridges.bridges)
        {
            Rect position = cursor.Allocate(54);

            if (GUI.Button(position, bridge.name))
            {
                BridgeSaveData bridgeSaveData;
                // If deserializing fails, the serializer logs the error and the click does
                // nothing.
                if (BridgeSerializer.DeserializeBridge(bridge.bytes, out bridgeSaveData))
                {
                    bridgeController.SetBridgeFromSaveData(bridgeSaveData);
                }
            }
        }
        return cursor;
    }
}
