/*
 * Displays a loading percentage on a Text component from two progress sources: cloud storage
 * synchronization fills the first half of the range and shader references the second half. After
 * two end-of-frame waits it resolves the localizer, the optional cloud storage and the shader
 * references, then caches the Text and the localized messages. Progress handlers are subscribed
 * while enabled and unsubscribed while disabled, and each handler rewrites the whole text as
 * message plus percent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;
using TordeRel.CloudStorage;

/// <summary>
/// Game loading screen progress.
/// </summary>
public class GameLoadingScreenProgress : InitializationBehaviour
{
	/// <summary>
	/// Each source's 0..1 progress is scaled by its span and offset by its base, so cloud covers
	/// 0–50% and shaders 50–100%.
	/// </summary>
	private const int cloudSynchronizationBasePercent = 0;
	private const int cloudSynchronizationPercentSpan = 50;

	private const int shaderReferencesBasePercent = 50;
	private const int shaderReferencesPercentSpan = 50;

	private Text text;

	private Localizer localizer;
    private CloudStorage cloudStorage;
	private ShaderReferences shaderReferences;

	private string localizedCloudMessage;
	private string localizedShaderMessage;

	private string message
	{
		get { return text.text; }
		set { text.text = value; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Cloud storage is optional: TryGetService may leave it null, which is why enabling and
		// disabling check it before touching its event.
		yield return  WaitAll(
			base.AwakeEx (),
			GetService<Localizer>(out localizer),
            TryGetService<CloudStorage>(out cloudStorage),
			GetService<ShaderReferences>(out shaderReferences)
		);

		text = GetComponent<Text>();

		localizedCloudMessage = localizer.Text("LC_Game_Loading");
		localizedShaderMessage = localizer.Text("LC_Game_Loading");
	}

	/// <summary>
	/// Raises the enable ex event.
	/// </summary>
	protected override void OnEnableEx()
	{
		base.OnEnableEx ();
        if(cloudStorage != null)
        {
		    cloudStorage.SynchronizationProgressChanged += OnCloudSynchronizationProgressChanged;
        }
		shaderReferences.ProgressChanged += OnShaderReferencesProgressChanged;
	}

	/// <summary>
	/// Raises the disable ex event.
	/// </summary>
	protected override void OnDisableEx()
	{
        if(cloudStorage != null)
        {
		    cloudStorage.SynchronizationProgressChanged -= OnCloudSynchronizationProgressChanged;
        }
        if(shaderReferences != null)
		{
			shaderReferences.ProgressChanged -= OnShaderReferencesProgressChanged;
		}

		base.OnDisableEx ();
	}

	/// <summary>
	/// Raises the cloud synchronization progress changed event.
	/// </summary>
	/// <param name="progress">Progress.</param>
	private void OnCloudSynchronizationProgressChanged(float progress)
	{
        // Cloud progress is shown only when the cloud configuration instance exists and enables
        // cloud; otherwise the event is ignored.
        if (CloudStorageConfiguration.DoesInstanceExist () && CloudStorageConfiguration.Instance.enableCloud) 
        {
            // For progress 0.5: 0 + RoundToInt(0.5 * 50) = 25, shown as the message followed by "
            // 25%".
            int percent = cloudSynchronizationBasePercent + Mathf.RoundToInt (progress * cloudSynchronizationPercentSpan);
            message = localizedCloudMessage + " " + percent + "%";
        }
	}

	/// <summary>
	/// Raises the shader references progress changed event.
	/// </summary>
	/// <param name="progress">Progress.</param>
	private void OnShaderReferencesProgressChanged(float progress)
	{
		// For progress 0.5: 50 + RoundToInt(0.5 * 50) = 75%; progress 1 gives 100%.
		int percent = shaderReferencesBasePercent + Mathf.RoundToInt (progress * shaderReferencesPercentSpan);
		message = localizedShaderMessage + " " + percent + "%";
	}
}
