/*
 * Shows the BuildLimitMessage window when the bridge builder raises BuildLimitReached; the handler
 * is attached only after both services are obtained.
 */
using System.Collections;
using TordeRel;

public class BuildLimitMessage : InitializationBehaviour
{
  private LayerManager layerManager;
  private BridgeBuilder bridgeBuilder;

  protected override IEnumerable AwakeEx()
  {
    yield return WaitAll( base.AwakeEx(), GetService( out layerManager ), GetService( out bridgeBuilder ) );

    bridgeBuilder.BuildLimitReached += OnBuildLimitReached;
  }

  void OnBuildLimitReached()
  {
    layerManager.Set( "Windows", "BuildLimitMessage" );
  }
}
