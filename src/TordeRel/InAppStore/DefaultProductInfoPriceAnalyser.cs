using System.Globalization;
using System.Text.RegularExpressions;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// Reads prices such as "$1.99", "1,99 €", "1.234,56 €" or "¥120": the digits with their separators are
	/// the amount, what is left is the symbol. A '.' or ',' followed by one or two final digits is the
	/// decimal separator; any other separator groups thousands.
	/// </summary>
	public class DefaultProductInfoPriceAnalyser : IProductInfoPriceAnalyser
	{
		static readonly Regex amountPattern = new Regex(@"\d(?:[\d.,' \u00A0]*\d)?");

		public bool Analyse(string formattedPrice, out double price, out string currencySymbol)
		{
			price = 0;
			currencySymbol = null;

			if (string.IsNullOrEmpty(formattedPrice))
				return false;

			var match = amountPattern.Match(formattedPrice);
			if (!match.Success)
				return false;

			string amount = match.Value;
			string fraction = "";
			var decimals = Regex.Match(amount, @"[.,](\d{1,2})$");
			if (decimals.Success)
			{
				fraction = decimals.Groups[1].Value;
				amount = amount.Substring(0, decimals.Index);
			}

			string digits = Regex.Replace(amount, @"\D", "");
			if (!double.TryParse(digits + "." + (fraction.Length > 0 ? fraction : "0"), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out price))
				return false;

			currencySymbol = formattedPrice.Remove(match.Index, match.Length).Trim();
			return true;
		}
	}
}
