/*
 * Button that sets the shared ReplayContext to the context chosen in the inspector, but only while
 * this component is enabled.
 */
using System.Collections;
using TordeRel;

public class ReplayContextButton : Button
{
    public ReplayContext.ReplayContexts context;
    private ReplayContext replayContext;

	protected override IEnumerable AwakeEx () {
		return WaitAll(
            base.AwakeEx(),
            GetService(out replayContext)
		);
	}

    protected override void OnClicked ()
    {
        if(enabled)
            replayContext.replayContext = context;  
    }
}
