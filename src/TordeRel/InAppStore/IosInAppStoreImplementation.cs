/*
 * A StoreKit-based implementation that only adds the "iOS" implementation ID.
 */
using UnityEngine;

namespace TordeRel.InAppStore
{
	public class IosInAppStoreImplementation : StoreKitInAppStoreImplementation
	{
		public const string IOS_IMPLEMENTATION_ID = "iOS";

		public override string GetImplementationID() 
		{
			return IOS_IMPLEMENTATION_ID;
		}
	}
}
