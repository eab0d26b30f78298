using System;
using CsvHelper;
using UnityEngine;

/// <summary>
/// Field access for the configuration sheets that never throws.
/// </summary>
public static class CsvHelpers
{
	/// <summary>
	/// Reads the field of the current row in the column with the given header name. A missing
	/// column or a cell that does not convert leaves the default value, logs a warning and returns
	/// false, so the rest of the row and the sheet still load.
	/// </summary>
	public static bool SafeTryGetField<T>(this CsvReader csvReader, string name, out T field)
	{
		bool found;
		try
		{
			found = csvReader.TryGetField(name, out field);
		}
		catch (Exception)
		{
			field = default(T);
			found = false;
		}
		if (!found)
		{
			Debug.LogWarning("CSV row " + csvReader.Context.Row + ": column " + name + " is missing or has an invalid value.");
		}
		return found;
	}
}
