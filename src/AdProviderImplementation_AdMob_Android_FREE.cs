/// <summary>
/// AdMob Android ad provider for the free build, adding nothing.
/// </summary>
public class AdProviderImplementation_AdMob_Android_FREE : AdProviderImplementation_AdMob_Android { }
