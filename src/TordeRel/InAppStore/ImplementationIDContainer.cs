using System;
using System.Linq;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// A product's ID in each store, set in the inspector as pairs of implementation ID and store ID.
	/// An implementation without an entry gets null.
	/// </summary>
	[Serializable]
	public class ImplementationIDContainer
	{
		[Serializable]
		public class Entry
		{
			public string implementationID;
			public string id;
		}

		public Entry[] entries = new Entry[0];

		public string this[string implementationID]
		{
			get
			{
				var entry = entries.FirstOrDefault(e => e.implementationID == implementationID);
				return entry == null ? null : entry.id;
			}
		}
	}
}
