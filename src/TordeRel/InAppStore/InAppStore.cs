/*
 * Singleton Unity component that fronts a platform store implementation, which a subclass creates
 * in _CreateImplementation and stores in _implementation. Static entry points check the
 * initialization state and forward through the singleton instance's protected methods to the
 * IInAppStoreImplementation. Results come back through static delegates and events. Awake hooks
 * the instance's own handlers onto the initialize and product-info delegates, so the state moves
 * from DuringInitialization to Initialized or InitializeFailed when those delegates are invoked.
 * Successful and validated purchases are kept in static lists, which are cleared on each
 * initialization and on destroy.
 */
using TordeRel;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel.InAppStore
{
	[AddComponentMenu("TordeRel/InAppStore")]
	public abstract class InAppStore : SingletonMonoBehaviour<InAppStore>
	{
		/// <summary>
		/// Pairs a product with its purchase info for the recorded purchase lists.
		/// </summary>
		public class ProductAndPurchaseInfo
		{
			public InAppStoreProduct product;
			public InAppStorePurchaseInfo info;
		}

		public bool disabled = false;
		[SerializeField]
		public InAppStoreProduct[] products;

		/// <summary>
		/// These are plain static delegate fields, not events, so any code can invoke them.
		/// Assigning one with = instead of += replaces the handlers Awake adds, and the state
		/// change on initialization would then never happen.
		/// </summary>
		public static Action OnInitialize_Success;
		public static Action<string> OnInitialize_Failure;

		public static Action OnProductInfoObtain_Success;
		public static Action OnProductInfoUpdate_Success;
		public static Action<string> OnProductInfoObtain_Failure;
		public static Action<string> OnProductInfoUpdate_Failure;

		public static Action OnRestoreTransactions_Success;
		public static Action<string> OnRestoreTransactions_Failure;

		/// <summary>
		/// Only the Fire methods below raise these events.
		/// </summary>
		public static event Action<InAppStoreProduct, InAppStorePurchaseInfo> OnProductPurchase_Success;
		public static event Action<InAppStoreProduct, string> OnProductPurchase_Failure;

		public static event Action<InAppStoreProduct, InAppStorePurchaseInfo> OnProductPurchaseValidationSucceeded;
		public static event Action<InAppStoreProduct, InAppStorePurchaseInfo> OnProductPurchaseValidationFailed;

		/// <summary>
		/// Static, so they outlive any one instance. Both are cleared by _Initialize and by
		/// OnDestroy.
		/// </summary>
		static List<ProductAndPurchaseInfo> _firedPurchases = new List<ProductAndPurchaseInfo>();
		static List<ProductAndPurchaseInfo> _firedValidatedPurchases = new List<ProductAndPurchaseInfo>();

		/// <summary>
		/// The purchase is recorded before the event is raised, and even when nobody is subscribed.
		/// A listener that subscribes later can still read it through
		/// GetAllSuccessfulProductPurchases.
		/// </summary>
		public static void FireProductPurchaseSucceeded(InAppStoreProduct _product, InAppStorePurchaseInfo _info)
		{
			_firedPurchases.Add (new ProductAndPurchaseInfo { info = _info, product = _product });

			if (OnProductPurchase_Success != null)
				OnProductPurchase_Success (_product, _info);
		}

		/// <summary>
		/// Returns the live list rather than a copy, so the caller sees later additions and any
		/// change the caller makes affects the stored history.
		/// </summary>
		public static List<ProductAndPurchaseInfo> GetAllSuccessfulProductPurchases()
		{
			return _firedPurchases;
		}

		public static List<ProductAndPurchaseInfo> GetAllValidatedProductPurchases()
		{
			return _firedValidatedPurchases;
		}

		/// <summary>
		/// Unlike successes, failed purchases are not recorded.
		/// </summary>
		public static void FireProductPurchaseFailed(InAppStoreProduct product, string token)
		{
			if (OnProductPurchase_Failure != null)
				OnProductPurchase_Failure (product, token);
		}

		public enum InitializationState
		{
			NotInitialized,
			DuringInitialization,
			Initialized,
			InitializeFailed
		}

		public static void FireProductPurchaseValidationSucceeded(InAppStoreProduct _product, InAppStorePurchaseInfo _info)
		{
			_firedValidatedPurchases.Add (new ProductAndPurchaseInfo { info = _info, product = _product });

			if (OnProductPurchaseValidationSucceeded != null)
				OnProductPurchaseValidationSucceeded (_product, _info);
		}

		public static void FireProductPurchaseValidationFailed(InAppStoreProduct product, InAppStorePurchaseInfo info)
		{
			if (OnProductPurchaseValidationFailed != null)
				OnProductPurchaseValidationFailed (product, info);
		}

		/// <summary>
		/// Returns false before initialization or when no product matches. True only means the
		/// request was handed to the implementation; the outcome arrives later through the Fire
		/// methods.
		/// </summary>
		public static bool Purchase(string productID)
		{
			if (state != InitializationState.Initialized)
				return false;

			return SingletonMonoBehaviour<InAppStore>.Instance._Purchase(productID);
		}

		/// <summary>
		/// Looks up the product's ID for the active implementation, keyed by that implementation's
		/// GetImplementationID value. Returns null until initialization has succeeded.
		/// </summary>
		public static string GetProductImplementationID(InAppStoreProduct product)
		{
			if (state != InitializationState.Initialized)
				return null;
			
			return product.implementationID[SingletonMonoBehaviour<InAppStore>.Instance._implementation.GetImplementationID()];
		}

		public static bool RestoreTransactions()
		{
			if (state != InitializationState.Initialized)
				return false;

			SingletonMonoBehaviour<InAppStore>.Instance._RestoreTransactions();
			return true;
		}

		public static void Initialize()
		{
			SingletonMonoBehaviour<InAppStore>.Instance._Initialize();
		}

		public static void DeInitialize()
		{
			SingletonMonoBehaviour<InAppStore>.Instance._DeInitialize();
		}

		/// <summary>
		/// Reports NotInitialized when no singleton exists, so it can be read before any store has
		/// been created.
		/// </summary>
		public static InitializationState state
		{
			get { return SingletonMonoBehaviour<InAppStore>.DoesInstanceExist() ? SingletonMonoBehaviour<InAppStore>.Instance._initializationState : InitializationState.NotInitialized; }
		}

		public static bool wasProductInfoObtained
		{
			get { return SingletonMonoBehaviour<InAppStore>.DoesInstanceExist() && SingletonMonoBehaviour<InAppStore>.Instance._productInfoObtained; }
		}

		bool _productInfoObtained = false;

		protected InitializationState _initializationState = InitializationState.NotInitialized;
		protected IInAppStoreImplementation _implementation = null;

		/// <summary>
		/// No state check here, so products can be looked up before initialization. Returns null
		/// when no ID matches.
		/// </summary>
		public static InAppStoreProduct GetProduct(string productID)
		{
			return SingletonMonoBehaviour<InAppStore>.Instance._GetProduct(productID);
		}

		public static bool UpdateProductInfos()
		{
			if (state != InitializationState.Initialized)
				return false;

			SingletonMonoBehaviour<InAppStore>.Instance._UpdateProductInfos();
			return true;
		}

		public static bool ShowGeneralTermsAndConditions()
		{
			if (state != InitializationState.Initialized)
				return false;
			
			SingletonMonoBehaviour<InAppStore>.Instance._ShowGeneralTermsAndConditions();
			return true;
		}

		/// <summary>
		/// Requires only that an implementation exists, not the Initialized state, so it also works
		/// during initialization. Logs an error and returns null otherwise.
		/// </summary>
		public static InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			if (SingletonMonoBehaviour<InAppStore>.Instance != null && SingletonMonoBehaviour<InAppStore>.Instance._implementation != null)
				return SingletonMonoBehaviour<InAppStore>.Instance._implementation.GetSupportedFeatures();
			else
				Debug.LogError ("No InAppStore implementation exists in GetSupportedFeatures()");
			
			return null;
		}

		public static IInAppStoreImplementation GetImplementation()
		{
			if (state != InitializationState.Initialized)
				return null;
			
			return SingletonMonoBehaviour<InAppStore>.Instance._implementation;
		}

		protected abstract void _CreateImplementation();

		public static InAppStoreProduct[] GetProducts()
		{
			return SingletonMonoBehaviour<InAppStore>.Instance.products;
		}

		private TaxSettings taxSettings = null;

		public static void SetTaxSettings(TaxSettings tax)
		{
			SingletonMonoBehaviour<InAppStore>.Instance.taxSettings = tax;
		}

		public static TaxSettings GetTaxSettings()
		{
			return SingletonMonoBehaviour<InAppStore>.Instance.taxSettings;
		}

		internal string _storeCountryCode = null;

		public static string GetStoreCountryCode()
		{
			return SingletonMonoBehaviour<InAppStore>.Instance._storeCountryCode;
		}

		void _MyOnProductInfoObtain_Success()
		{
			_productInfoObtained = true;
		}

		void _MyOnInitialize_Success()
		{
			_initializationState = InitializationState.Initialized;
		}

		/// <summary>
		/// After a failure the state stays InitializeFailed, and _Initialize, which only runs from
		/// NotInitialized, will not retry.
		/// </summary>
		void _MyOnInitialize_Failure(string error)
		{
			Debug.LogWarning("InApp Purchases not supported: " + error);
			_initializationState = InitializationState.InitializeFailed;
		}

		protected bool _Purchase(string productID)
		{
			if (_implementation != null)
			{
				InAppStoreProduct product;

				product = _GetProduct(productID);

				if (product != null)
				{
					_implementation.Purchase(product);
					return true;
				}
				else
					Debug.LogError("No product with ID " + productID + " found to purchase.");
			}

			return false;
		}

		protected InAppStoreProduct _GetProduct(string productID)
		{
			// FirstOrDefault uses ordinal string equality; if two products share an ID, the first
			// one in the array wins.
			return SingletonMonoBehaviour<InAppStore>.Instance.products.FirstOrDefault(x => x.productID == productID);
		}

		/// <summary>
		/// Runs only from NotInitialized, so repeated calls during or after initialization do
		/// nothing. Clearing the history and the purchased flags keeps results from an earlier
		/// session from carrying over. The state then stays DuringInitialization until one of the
		/// initialize delegates fires.
		/// </summary>
		protected void _Initialize()
		{
			if (_initializationState == InitializationState.NotInitialized)
			{
				_firedPurchases.Clear ();
				_firedValidatedPurchases.Clear ();

				_initializationState = InitializationState.DuringInitialization;

				for(int n=0; n<products.Length; n++)
					products[n].purchased = false;

				_CreateImplementation();
			}
		}

		/// <summary>
		/// Does nothing in any state other than Initialized.
		/// </summary>
		protected void _DeInitialize()
		{
			if(_initializationState == InitializationState.Initialized)
			{
				_implementation.DeInitialize();
				_implementation = null;
				_initializationState = InitializationState.NotInitialized;
			}
		}

		protected void _UpdateProductInfos()
		{
			if (_implementation != null)
			{
				_implementation.UpdateProductInfos();
			}
		}

		protected void _RestoreTransactions()
		{
			if (_implementation != null)
			{
				_implementation.RestoreTransactions();
			}
		}

		protected void _ShowGeneralTermsAndConditions()
		{
			if (_implementation != null)
			{
				_implementation.ShowGeneralTermsAndConditions();
			}
		}

		/// <summary>
		/// Unhooking matters because the static delegates would otherwise keep referencing this
		/// destroyed instance and would change its state if invoked.
		/// </summary>
		protected override void OnDestroy()
		{
			_DeInitialize();

			base.OnDestroy();

			OnInitialize_Failure -= _MyOnInitialize_Failure;
			OnInitialize_Success -= _MyOnInitialize_Success;
			OnProductInfoObtain_Success -= _MyOnProductInfoObtain_Success;

			// The recorded purchases are static too; a later store must not report this one's again.
			_firedPurchases.Clear ();
			_firedValidatedPurchases.Clear ();
		}

		/// <summary>
		/// The handlers are added after base.Awake so they attach to a fully set-up singleton.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			OnInitialize_Failure += _MyOnInitialize_Failure;
			OnInitialize_Success += _MyOnInitialize_Success;
			OnProductInfoObtain_Success += _MyOnProductInfoObtain_Success;
		}

		/// <summary>
		/// Counts as accessible when the implementation offers an SMS interface, or when any
		/// network connection is available.
		/// </summary>
		public virtual bool IsAccessible()
		{
			return GetSupportedFeatures().supportsSMSInterface || _IsInternetReachable();
		}

		protected bool _IsInternetReachable()
		{
			// Both carrier data and local network count as reachable; only NotReachable returns
			// false.
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}
