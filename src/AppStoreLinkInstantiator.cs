using System.Collections;
using TordeRel;
using TordeRel.EventService;
using TordeRel.GamersNetwork;
using UnityEngine;

public class AppStoreLinkInstantiator : InitializationBehaviour
{
    BridgeConstructorApplication myApplication;
    public AppStoreLink.Platform platform;

    public GameObject appStoreLinkPrefab_FULL;
    public GameObject appStoreLinkPrefab_FREE;

    protected override IEnumerable AwakeEx()
    {
        // Wait till awake of services referenced in this class
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out myApplication)
            );

        // Instantiate appstore link object based on product type (free or full)
        GameObject appStoreLinkObject;
        // Chooses the store-link prefab by edition, after the application service is ready.
        if (myApplication.isFreeVersion)
        {
            appStoreLinkObject = (GameObject) Instantiate(appStoreLinkPrefab_FREE);
        }
        else
        {
            appStoreLinkObject = (GameObject) Instantiate(appStoreLinkPrefab_FULL);
        }
        // Parents the link to this object; the platform is copied onto the AppStoreLink component,
        // which the prefab must carry.
        appStoreLinkObject.transform.parent = transform;
        // Configure prefab
        AppStoreLink appStoreLink = appStoreLinkObject.GetComponent<AppStoreLink>();
        appStoreLink.platform = platform;
    }
}
