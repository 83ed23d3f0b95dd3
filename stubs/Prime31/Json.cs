// Stand-in for the Prime31 plugin kit: its JSON helper (Json.encode/decode over JsonObject and JsonArray).
// Parsing hands on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Prime31
{
	public class JsonObject : Dictionary<string, object>
	{
	}

	public class JsonArray : List<object>
	{
	}

	public static class Json
	{
		/// <summary>
		/// JSON text of dictionaries, lists, strings, numbers, bools and null; other values are written
		/// as their ToString() text.
		/// </summary>
		public static string encode(object pValue)
		{
			StringBuilder text = new StringBuilder();
			Encode(text, pValue);
			return text.ToString();
		}

		/// <summary>
		/// Objects become JsonObject, arrays JsonArray, strings string, integers long, other numbers
		/// double, true/false bool; null when the text is not JSON.
		/// </summary>
		public static object decode(string pText)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(pText))
					return Decode(document.RootElement);
			}
			catch (Exception e) when (e is JsonException || e is ArgumentNullException)
			{
				UnityEngine.Debug.LogError("Json.decode: " + e.Message);
				return null;
			}
		}

		static object Decode(JsonElement pElement)
		{
			switch (pElement.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObject obj = new JsonObject();
					foreach (JsonProperty property in pElement.EnumerateObject())
						obj[property.Name] = Decode(property.Value);
					return obj;
				case JsonValueKind.Array:
					JsonArray array = new JsonArray();
					foreach (JsonElement item in pElement.EnumerateArray())
						array.Add(Decode(item));
					return array;
				case JsonValueKind.String:
					return pElement.GetString();
				case JsonValueKind.Number:
					long integer;
					if (pElement.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && pElement.TryGetInt64(out integer))
						return integer;
					return pElement.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		static void Encode(StringBuilder pText, object pValue)
		{
			if (pValue == null)
				pText.Append("null");
			else if (pValue is string)
				EncodeString(pText, (string)pValue);
			else if (pValue is bool)
				pText.Append((bool)pValue ? "true" : "false");
			else if (pValue is float)
				pText.Append(((float)pValue).ToString("R", CultureInfo.InvariantCulture));
			else if (pValue is double)
				pText.Append(((double)pValue).ToString("R", CultureInfo.InvariantCulture));
			else if (pValue is int || pValue is long || pValue is short || pValue is byte || pValue is uint || pValue is ulong)
				pText.Append(Convert.ToString(pValue, CultureInfo.InvariantCulture));
			else if (pValue is IDictionary)
			{
				pText.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in (IDictionary)pValue)
				{
					if (!first)
						pText.Append(',');
					first = false;
					EncodeString(pText, entry.Key.ToString());
					pText.Append(':');
					Encode(pText, entry.Value);
				}
				pText.Append('}');
			}
			else if (pValue is IEnumerable)
			{
				pText.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)pValue)
				{
					if (!first)
						pText.Append(',');
					first = false;
					Encode(pText, item);
				}
				pText.Append(']');
			}
			else
				EncodeString(pText, pValue.ToString());
		}

		static void EncodeString(StringBuilder pText, string pValue)
		{
			pText.Append('"').Append(JsonEncodedText.Encode(pValue, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).Value).Append('"');
		}
	}
}

namespace P31RestKit
{
	/// <summary>
	/// The game only imports this namespace and uses nothing from it.
	/// </summary>
	internal static class RestKit
	{
	}
}
