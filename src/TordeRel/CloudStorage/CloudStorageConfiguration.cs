namespace TordeRel.CloudStorage
{
	/// <summary>
	/// Optional scene switch for the cloud; without an instance the loading screen shows only the
	/// shader progress.
	/// </summary>
	public class CloudStorageConfiguration : SingletonMonoBehaviour<CloudStorageConfiguration>
	{
		public bool enableCloud;
	}
}
