/*
 * Chooses which gamers network back end to register. The choice depends on a debug flag, the
 * editor, and an Android option set in the Inspector. _AddImplementations looks up the matching
 * implementation component on this same game object and adds it. If that component is missing, it
 * logs an error and returns NotAvailable instead of Success.
 */
using UnityEngine;
using TordeRel.GamersNetwork;

public class BridgeConstructorGamersNetwork : GamersNetwork 
{
    public enum AndroidGamersNetworkImplementation
    {
        GooglePlayGameServices,
        AmazonGameCircle
    };

    public AndroidGamersNetworkImplementation androidImplementation;

    private void Start ()
    {

    }

    protected override GamersNetworkError _AddImplementations()
    {
        IGamersNetworkImplementation implementationToUse = null;

        // In the editor, or with useDebugImplementation set, the debug component is used whatever
        // androidImplementation says.
        if( useDebugImplementation || Application.isEditor ) {
            implementationToUse = GetComponent<GamersNetworkImplementation_Debug>();
        } else switch( androidImplementation ) {
            case AndroidGamersNetworkImplementation.GooglePlayGameServices:
                implementationToUse = GetComponent<GamersNetworkImplementation_PGSAndroid>();
                break;
            case AndroidGamersNetworkImplementation.AmazonGameCircle:
                implementationToUse = GetComponent<GamersNetworkImplementation_GameCircle>();
                break;
        }

        if( implementationToUse != null ) {
            AddImplementation( implementationToUse );
            return GamersNetworkError.Success;
        } else {
            // This is reached when the chosen implementation component is not attached to this
            // game object.
            Debug.LogError("Implementation not found on game object!");
            return GamersNetworkError.NotAvailable;
        }
    }
}
