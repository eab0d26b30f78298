/*
 * Converts an amount between two currencies by way of USD, using a fixed table of multipliers to
 * USD. Codes are upper-cased first, so "eur" and "EUR" match. For example, 100 EUR to USD gives
 * 100 * 1.274 / 1.0 = 127.4.
 */
using System;

namespace TordeRel
{
	public static class CurrencyConverter
	{
		public static double Convert(double amount, string currencyCode_From, string currencyCode_To)
		{
			currencyCode_From = currencyCode_From.ToUpperInvariant();
			currencyCode_To = currencyCode_To.ToUpperInvariant();

			double currencyFrom2USD = ToUSD(currencyCode_From);

			double currencyTo2USD = ToUSD(currencyCode_To);

			// An unknown target code maps to 0, and this returns 0 instead of dividing by zero. An
			// unknown source code also yields 0, because its multiplier is 0.
			if (currencyTo2USD == 0) return .0;

			return amount * currencyFrom2USD / currencyTo2USD;
		}

		/// <summary>
		/// Any code that is not in the table leaves the multiplier at 0.
		/// </summary>
		static double ToUSD(string currencyCode)
		{
			double multiplierToUSD = .0;
			switch (currencyCode)
			{
				case "USD": multiplierToUSD = 1.0; break;
				case "EUR": multiplierToUSD = 1.274; break;
				case "CAD": multiplierToUSD = 0.9005; break;
				case "GBP": multiplierToUSD = 1.6286; break;
				case "KRW": multiplierToUSD = 0.000981; break;
				case "SEK": multiplierToUSD = 0.1387; break;
				case "NZD": multiplierToUSD = 0.832; break;
				case "AUD": multiplierToUSD = 0.934; break;
				case "NOK": multiplierToUSD = 0.1559; break;
				case "RUB": multiplierToUSD = 0.02606; break;
				case "CHF": multiplierToUSD = 1.0545; break;
				case "JPY": multiplierToUSD = 0.009527; break;
				case "DKK": multiplierToUSD = 0.1711; break;
				case "BRL": multiplierToUSD = 0.41969; break;
				case "MXN": multiplierToUSD = 0.0751; break;
				case "CNY": multiplierToUSD = 0.1629; break;
				case "TRY": multiplierToUSD = 0.445; break;
				case "TWD": multiplierToUSD = 0.0323; break;
				case "PLN": multiplierToUSD = 0.3049; break;
				case "CZK": multiplierToUSD = 0.0463; break;
				case "ISK": multiplierToUSD = 0.008288; break;
			}

			return multiplierToUSD;
		}
	}
}
