/*
 * A StoreKit-based implementation that only adds the "Mac" implementation ID.
 */
using UnityEngine;

namespace TordeRel.InAppStore
{
	public class MacInAppStoreImplementation : StoreKitInAppStoreImplementation
	{
		public const string MAC_IMPLEMENTATION_ID = "Mac";

		public override string GetImplementationID() 
		{
			return MAC_IMPLEMENTATION_ID;
		}
		
	}
}
