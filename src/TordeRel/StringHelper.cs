using System;
using System.Text;

namespace TordeRel
{
	/// <summary>
	/// String helpers, usable as static calls or as extension methods.
	/// </summary>
	public static class StringHelper
	{
		/// <summary>
		/// Wraps the string in double quotes for log messages; null gives "null" unquoted.
		/// </summary>
		public static string Quoted(this string s)
		{
			if (s == null)
				return "null";

			return "\"" + s + "\"";
		}

		/// <summary>
		/// Turns the escape sequences \n, \r, \t, \", \' and \\ into their characters. Other
		/// backslashes are kept as they are.
		/// </summary>
		public static string Unescape(this string s)
		{
			if (s == null || s.IndexOf('\\') < 0)
				return s;

			var builder = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 == s.Length)
				{
					builder.Append(c);
					continue;
				}

				char next = s[i + 1];
				switch (next)
				{
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case '"': builder.Append('"'); break;
					case '\'': builder.Append('\''); break;
					case '\\': builder.Append('\\'); break;
					default:
						builder.Append(c).Append(next);
						break;
				}
				i++;
			}
			return builder.ToString();
		}

		/// <summary>
		/// Ordinal prefix test, without the culture rules of string.StartsWith(string).
		/// </summary>
		public static bool StartsWithFast(this string s, string prefix)
		{
			return s.StartsWith(prefix, StringComparison.Ordinal);
		}
	}
}
