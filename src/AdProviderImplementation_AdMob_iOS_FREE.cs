/// <summary>
/// AdMob iOS ad provider for the free build, adding nothing.
/// </summary>
public class AdProviderImplementation_AdMob_iOS_FREE : AdProviderImplementation_AdMob_iOS { }
