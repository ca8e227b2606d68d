// Stand-in for the MiniJSON library: Deserialize hands on to System.Text.Json and answers
// Dictionary<string,object>, List<object>, long, double, string, bool or null; Serialize writes those back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) l.Add(Convert(item));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v == null) sb.Append("null");
			else if (v is string s) sb.Append(JsonSerializer.Serialize(s));
			else if (v is bool b) sb.Append(b ? "true" : "false");
			else if (v is IDictionary d)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in d)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, entry.Key.ToString());
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (v is IList list)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					Write(sb, list[i]);
				}
				sb.Append(']');
			}
			else if (v is float || v is double || v is decimal) sb.Append(System.Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is IConvertible && !(v is char) && !(v is Enum)) sb.Append(System.Convert.ToInt64(v));
			else Write(sb, v.ToString());
		}
	}
}
