/*
 * Configures the in-app store for this game by choosing which implementation component to use.
 * Disabled stores get a no-op implementation; the editor or the debug flag uses the debug
 * component; otherwise the Android payment provider picks a Google, Amazon or Pay360 component on
 * the same GameObject. Start applies tax settings before initializing, and after a long pause
 * product infos are refreshed.
 */
using UnityEngine;

using TordeRel;
using TordeRel.InAppStore;

public class StuntsInAppStore : InAppStore
{
	public const string debugCurrencyCode = "D";

	public bool useDebugImplementation;
	public AndroidPaymentProvider androidPaymentProvider;

	public string googleBillingKey_FREE;
	public string googleBillingKey_FULL;

	private string advertisingID;
	private string androidID;
	private string bundleID;

	private const float minimalPauseTimeToTriggerItemInfoUpdate = 180f;
	/// <summary>
	/// -1 marks that no pause has been recorded yet.
	/// </summary>
	private float realTimeSinceStartupWhenTabbedOut = -1f;

	private void Start()
	{
		// Tax settings are applied before Initialize so they are in place when the implementation
		// is created.
		SetTaxSettings(TaxSettings.CreateTaxSettingsForEUSeller(19f));
		Initialize();
	}

	public enum AndroidPaymentProvider
	{
		Google,
		Amazon,
		Pay360,
	}

	protected override void _CreateImplementation()
	{
		if (disabled)
		{
			_implementation = new DisabledInAppStoreImplementation();
			_implementation.Initialize(null);
			return;
		}

		// The editor always uses the debug implementation, and the flag is forced true so later
		// reads match.
		if (useDebugImplementation || Application.isEditor)
		{
			InitializeDebugImplementation();
		}
		else
		{
			InitializeAndroidImplementation();
		}
	}

	private void InitializeDebugImplementation()
	{
		useDebugImplementation = true;

		// Implementations are looked up on this GameObject, so the chosen component must be
		// attached to it.
		_implementation = gameObject.GetComponent<DebugInAppStoreImplementation>();
		_implementation.Initialize(this);
	}

	private void InitializeAndroidImplementation()
	{
		if (androidPaymentProvider == AndroidPaymentProvider.Google)
		{
			var googleStore = gameObject.GetComponent<GoogleInAppStoreImplementation>();
			_implementation = googleStore;

			// The full and free versions use different billing public keys.
			if (SingletonInitializationBehaviour<BridgeConstructorApplication>.instance.isFullVersion)
			{
				googleStore.GoogleBilling_PublicKey = googleBillingKey_FULL;
			}
			else
			{
				googleStore.GoogleBilling_PublicKey = googleBillingKey_FREE;
			}
			_implementation.Initialize(this);
		}
		else if (androidPaymentProvider == AndroidPaymentProvider.Amazon)
		{
			_implementation = gameObject.GetComponent<AmazonInAppStoreImplementation>();
			_implementation.Initialize(this);
		}
		else if (androidPaymentProvider == AndroidPaymentProvider.Pay360)
		{
			_implementation = gameObject.GetComponent<Pay360InAppStoreImplementation>();
			_implementation.Initialize(this);
		}
	}

	private void _GetAndroidIDs()
	{
		advertisingID = AndroidHelper.GetAdvertisingID();
		androidID     = AndroidHelper.GetAndroidID();
		bundleID      = AndroidHelper.GetPackageName();
		Debug.Log("advertisingID:" + advertisingID + " androidID:" + androidID + " bundleID:" + bundleID);
	}

	private void OnApplicationQuit()
	{
		DeInitialize();
	}

	private void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			realTimeSinceStartupWhenTabbedOut = Time.realtimeSinceStartup;
		}
		else
		{
			var currentRealTimeSinceStartup = Time.realtimeSinceStartup;
			// Pausing at 100 s and resuming at 400 s gives 300 s, above the 180 s threshold, so
			// infos are updated.
			var pauseTimeInSeconds = Mathf.Abs(currentRealTimeSinceStartup - realTimeSinceStartupWhenTabbedOut);
			if (pauseTimeInSeconds > minimalPauseTimeToTriggerItemInfoUpdate)
			{
				Debug.Log("Tabbed back in after " + pauseTimeInSeconds + " seconds. Updating product infos.");
				UpdateProductInfos();
			}
		}
	}
}
