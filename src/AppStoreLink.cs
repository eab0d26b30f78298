using UnityEngine;

/// <summary>
/// The store page of this edition of the game, for the platform whose store it opens. ReviewApp opens the review
/// page of the instance that the AppStoreLinkInstantiator created.
/// </summary>
public class AppStoreLink : MonoBehaviour
{
	public enum Platform
	{
		GooglePlay,
		Amazon,
		AppStore
	}

	public Platform platform;

	[Tooltip("The review page of this edition in each platform's store, in the order of Platform.")]
	public string[] reviewUrls = new string[0];

	private static AppStoreLink current;

	private void Awake()
	{
		current = this;
	}

	private void OnDestroy()
	{
		if (ReferenceEquals(current, this))
		{
			current = null;
		}
	}

	public static void ReviewApp()
	{
		if (current == null || (int)current.platform >= current.reviewUrls.Length)
		{
			Debug.LogWarning("AppStoreLink: no review page for this platform");
			return;
		}
		Application.OpenURL(current.reviewUrls[(int)current.platform]);
	}
}
