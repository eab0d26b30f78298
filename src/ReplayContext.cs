/*
 * Service that holds which replay context is current. Each assignment calls SetChanged, which
 * ReplayContextVisibility reacts to in OnServiceChanged.
 */
using TordeRel;

public class ReplayContext : InitializationBehaviour
{
    private ReplayContexts _replayContext;
    public ReplayContexts replayContext
    {
        get { return _replayContext; }
        set 
        { 
            _replayContext = value;
            SetChanged();
        }
    }

    public enum ReplayContexts {
        /// <summary>
        /// Undefined is 0, so it is the field's value until a context is assigned.
        /// </summary>
        Undefined = 0,
        DriveMode,
        FinishScreen,
        MainMenuReplayBrowser,
        BuildMode,
    }
}
