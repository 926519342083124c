// Stand-in for MiniJSON, the outside JSON helper the game shipped: MiniJSON.MiniJSON.jsonDecode gives
// Hashtable, ArrayList, double, string, bool and null; jsonEncode writes them back. Parsing is handed on
// to System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public class MiniJSON
	{
		// The parsed object, or null when the text is not JSON.
		public static object jsonDecode(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return convert(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject())
						table[p.Name] = convert(p.Value);
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(convert(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string jsonEncode(object json)
		{
			StringBuilder builder = new StringBuilder();
			encode(json, builder);
			return builder.ToString();
		}

		private static void encode(object value, StringBuilder builder)
		{
			if (value == null)
				builder.Append("null");
			else if (value is string || value is char || value is Enum)
				builder.Append(JsonSerializer.Serialize(value.ToString()));
			else if (value is bool)
				builder.Append((bool)value ? "true" : "false");
			else if (value is IDictionary)
			{
				IDictionary table = (IDictionary)value;
				builder.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in table)
				{
					if (!first)
						builder.Append(',');
					first = false;
					encode(entry.Key.ToString(), builder);
					builder.Append(':');
					encode(entry.Value, builder);
				}
				builder.Append('}');
			}
			else if (value is IEnumerable)
			{
				builder.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value)
				{
					if (!first)
						builder.Append(',');
					first = false;
					encode(item, builder);
				}
				builder.Append(']');
			}
			else if (value is IConvertible)
				builder.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
			else
				encode(value.ToString(), builder);
		}
	}
}
