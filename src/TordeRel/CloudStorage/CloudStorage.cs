using System;

namespace TordeRel.CloudStorage
{
	/// <summary>
	/// Optional service for synchronizing with a cloud store at start. This build has no cloud
	/// backend, so no synchronization runs and the progress event is never raised.
	/// </summary>
	public class CloudStorage : InitializationBehaviour
	{
		/// <summary>
		/// Synchronization progress from 0 to 1.
		/// </summary>
		public event Action<float> SynchronizationProgressChanged;
	}
}
