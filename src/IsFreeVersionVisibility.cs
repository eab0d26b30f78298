/*
 * Shows its element only in the free product. Once the application service is ready, it reads that
 * service's flag again each time a service changes.
 */
using System.Collections;
using TordeRel;

    public class IsFreeVersionVisibility : Visibility
    {
		BridgeConstructorApplication bridgeConstructorApplication;

		protected override IEnumerable AwakeEx()
        {
            return WaitAll(
				base.AwakeEx(),
				GetService(out bridgeConstructorApplication)
			);
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();

            SetVisible(bridgeConstructorApplication.isFreeVersion);
        }
    }
