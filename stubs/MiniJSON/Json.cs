// Stand-in for the MiniJSON script: reads JSON text with the framework's System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// JSON text as objects: a Dictionary&lt;string, object&gt;, a List&lt;object&gt;, a string, a long or a
		/// double, a bool, or null; null also for text that is not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (var document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					return element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(ToObject).ToList();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long integer;
					return element.TryGetInt64(out integer) ? (object)integer : element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
