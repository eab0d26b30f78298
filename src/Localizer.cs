using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

/// <summary>
/// Localization service: the texts come from a CSV table with a header row and the columns Key and
/// English (src/Data/Localization.csv). Nothing switches the language at run time, so the texts
/// never change after initialization.
/// </summary>
public class Localizer : InitializationBehaviour
{
	private const string keyColumn = "Key";
	private const string languageColumn = "English";

	[SerializeField]
	private TextAsset localizationFile;

	private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

	/// <summary>
	/// Not an iterator, so the table is read at once during Awake.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		ReadTable();
		return base.AwakeEx();
	}

	/// <summary>
	/// The text for key, or the key itself with a warning when the table has no entry.
	/// </summary>
	public string Text(string key)
	{
		string text;
		if (key != null && texts.TryGetValue(key, out text))
			return text;

		Debug.LogWarning("No localized text for key " + key.Quoted());
		return key;
	}

	private void ReadTable()
	{
		texts.Clear();
		Configuration.ReadLines(localizationFile, csv => texts[csv.GetField(keyColumn)] = csv.GetField(languageColumn));
	}
}
