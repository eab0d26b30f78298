using System;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// A product as the game knows it: productID is the game's own ID (the Id of its configuration sheet row),
	/// implementationID holds its ID in each store. info stays null until the store has sent it.
	/// </summary>
	[Serializable]
	public class InAppStoreProduct
	{
		public string productID;
		public ImplementationIDContainer implementationID = new ImplementationIDContainer();
		public bool consumable;
		public bool purchased;
		[NonSerialized]
		public InAppStoreProductInfo info;
	}
}
