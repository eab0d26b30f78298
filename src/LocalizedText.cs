/*
 * Fills a UI Text with the localizer's translation of a key, refreshing on every service change.
 * The text flows GetKey, then localizer.Text, then Unescape, then PostProcess; subclasses can
 * override GetKey and PostProcess to choose the key or transform the result, and by default
 * PostProcess upper-cases it when upperCase is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TordeRel;

/// <summary>
/// Localized text.
/// </summary>
public class LocalizedText : InitializationBehaviour 
{
    public bool upperCase = false;
    
    private Text uiText;

    [SerializeField]
    private string key;

    private Localizer localizer;
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        uiText = GetComponent<Text>();

        return WaitAll(
            base.AwakeEx(),
            GetService<Localizer>(out localizer)
        );
    }

	/// <summary>
	/// Raises the service changed event.
	/// </summary>
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		UpdateText();
	}

    /// <summary>
    /// Updates the text.
    /// </summary>
    protected void UpdateText()
    {
        string text = GetText();

        // Without a Text component the lookup still runs but nothing is shown.
        if (uiText != null) 
        {
            uiText.text = text;
        }
    }

    private string GetText()
    {
        string key = GetKey();

		string localized = localizer.Text (key).Unescape();
		return PostProcess (localized);
    }
        
    protected virtual string GetKey() 
    {
        return key;
    }

    protected virtual string PostProcess(string localizedText)
    {
        if (upperCase) return localizedText.ToUpper();
        return localizedText;
    }
}
