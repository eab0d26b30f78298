// Stand-in for the game's wrapper over a cloud storage service, which is not available here: no cloud is reached,
// so no synchronization runs and the progress event is never raised.
using System;

namespace TordeRel.CloudStorage
{
	/// <summary>
	/// Optional service for synchronizing with a cloud store at start.
	/// </summary>
	public class CloudStorage : InitializationBehaviour
	{
		/// <summary>
		/// Synchronization progress from 0 to 1.
		/// </summary>
		public event Action<float> SynchronizationProgressChanged;
	}
}
