/*
 * Creates the gamers network object once the application service is ready, choosing the free or
 * full prefab by product type. The new copy is placed under this object's transform. Its
 * BridgeConstructorGamersNetwork component then receives the disable flag and the Android back-end
 * choice from this component's Inspector fields.
 */
using System.Collections;
using TordeRel;
using TordeRel.EventService;
using TordeRel.GamersNetwork;
using UnityEngine;

public class GamersNetworkInstantiator : InitializationBehaviour
{
    BridgeConstructorApplication myApplication;

    public GameObject gamersNetworkPrefab_FULL;
    public GameObject gamersNetworkPrefab_FREE;

    public bool disableGamersNetwork;
    public BridgeConstructorGamersNetwork.AndroidGamersNetworkImplementation androidImplementation;

    protected override IEnumerable AwakeEx()
    {
        // Wait till awake of services referenced in this class
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out myApplication)
            );

        // Instantiate gamersNetwork object based on product type (free or full)
        GameObject gamersNetworkObject;
        if (myApplication.isFreeVersion)
        {
            gamersNetworkObject =
                (GameObject)Instantiate(gamersNetworkPrefab_FREE);
        }
        else
        {
            gamersNetworkObject =
                (GameObject)Instantiate(gamersNetworkPrefab_FULL);
        }
        gamersNetworkObject.transform.parent = transform;

        // Configure prefab
        BridgeConstructorGamersNetwork gamersNetwork = gamersNetworkObject.GetComponent<BridgeConstructorGamersNetwork>();
        // These values are assigned after Instantiate, so Awake code in an active copy runs with
        // the prefab's values, not these.
        gamersNetwork.disabled = disableGamersNetwork;
        gamersNetwork.androidImplementation = androidImplementation;
    }
}
