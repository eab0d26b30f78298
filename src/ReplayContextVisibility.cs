/*
 * Shows its object only while the shared ReplayContext equals the context chosen in the inspector,
 * checking this again in OnServiceChanged.
 */
using System.Collections;
using TordeRel;

public class ReplayContextVisibility : Visibility
{
    public ReplayContext.ReplayContexts context;
    private ReplayContext replayContext;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
            GetService(out replayContext)
		);
	}

    protected override void OnServiceChanged ()
    {
        base.OnServiceChanged ();
        SetVisible(replayContext.replayContext == context);
    }
}
