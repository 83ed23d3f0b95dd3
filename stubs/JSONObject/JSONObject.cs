// Stand-in for the JSONObject library: a JSON value (object, array, string, number, bool or null) that
// parses text, is built field by field and prints compact JSON that it reads back. Parsing hands on to
// System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public Type type = Type.NULL;
	/// <summary>
	/// Children of an ARRAY, or the values of an OBJECT (in the order of keys).
	/// </summary>
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	/// <summary>
	/// Text of a STRING (unescaped); for a NUMBER its text.
	/// </summary>
	public string str;
	public float n;
	public bool b;

	long integer;
	bool isInteger;

	public JSONObject()
	{
	}

	public JSONObject(Type pType)
	{
		type = pType;
	}

	/// <summary>
	/// Parses pText. An empty text gives an empty OBJECT; text that is not JSON is reported and also
	/// gives an empty OBJECT.
	/// </summary>
	public JSONObject(string pText)
	{
		if (string.IsNullOrWhiteSpace(pText))
		{
			type = Type.OBJECT;
			return;
		}
		JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		try
		{
			using (JsonDocument document = JsonDocument.Parse(pText, options))
				Read(document.RootElement);
		}
		catch (JsonException e)
		{
			UnityEngine.Debug.LogError("JSONObject: cannot parse \"" + pText + "\": " + e.Message);
			type = Type.OBJECT;
			list.Clear();
			keys.Clear();
		}
	}

	void Read(JsonElement pElement)
	{
		switch (pElement.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty property in pElement.EnumerateObject())
				{
					JSONObject child = new JSONObject();
					child.Read(property.Value);
					keys.Add(property.Name);
					list.Add(child);
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in pElement.EnumerateArray())
				{
					JSONObject child = new JSONObject();
					child.Read(item);
					list.Add(child);
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = pElement.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				str = pElement.GetRawText();
				n = (float)pElement.GetDouble();
				isInteger = str.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && pElement.TryGetInt64(out integer);
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = pElement.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	public JSONObject this[int pIndex]
	{
		get { return list[pIndex]; }
	}

	/// <summary>
	/// Appends pObject to this ARRAY (an empty NULL value becomes an ARRAY).
	/// </summary>
	public void Add(JSONObject pObject)
	{
		if (type == Type.NULL)
			type = Type.ARRAY;
		list.Add(pObject ?? new JSONObject());
	}

	/// <summary>
	/// Appends the field to this OBJECT (an empty NULL value becomes an OBJECT).
	/// </summary>
	public void AddField(string pName, JSONObject pObject)
	{
		if (type == Type.NULL)
			type = Type.OBJECT;
		keys.Add(pName);
		list.Add(pObject ?? new JSONObject());
	}

	public void AddField(string pName, string pValue)
	{
		JSONObject value = new JSONObject(pValue == null ? Type.NULL : Type.STRING);
		value.str = pValue;
		AddField(pName, value);
	}

	public void AddField(string pName, int pValue)
	{
		JSONObject value = new JSONObject(Type.NUMBER);
		value.n = pValue;
		value.integer = pValue;
		value.isInteger = true;
		value.str = pValue.ToString(CultureInfo.InvariantCulture);
		AddField(pName, value);
	}

	public void AddField(string pName, float pValue)
	{
		JSONObject value = new JSONObject(Type.NUMBER);
		value.n = pValue;
		value.str = pValue.ToString("R", CultureInfo.InvariantCulture);
		AddField(pName, value);
	}

	public void AddField(string pName, bool pValue)
	{
		JSONObject value = new JSONObject(Type.BOOL);
		value.b = pValue;
		AddField(pName, value);
	}

	public bool HasField(string pName)
	{
		return keys.Contains(pName);
	}

	/// <summary>
	/// The field's value, or null when there is no such field.
	/// </summary>
	public JSONObject GetField(string pName)
	{
		int index = keys.IndexOf(pName);
		return index < 0 ? null : list[index];
	}

	/// <summary>
	/// The field's value, or pDefault when there is no such field.
	/// </summary>
	public JSONObject GetField(string pName, JSONObject pDefault)
	{
		return GetField(pName) ?? pDefault;
	}

	/// <summary>
	/// The field's string, or null when there is no such field.
	/// </summary>
	public string GetStringField(string pName)
	{
		JSONObject field = GetField(pName);
		return field == null ? null : field.str;
	}

	/// <summary>
	/// Compact JSON text of this value.
	/// </summary>
	public string print()
	{
		StringBuilder text = new StringBuilder();
		Print(text);
		return text.ToString();
	}

	public override string ToString()
	{
		return print();
	}

	void Print(StringBuilder pText)
	{
		switch (type)
		{
			case Type.OBJECT:
				pText.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						pText.Append(',');
					PrintString(pText, keys[i]);
					pText.Append(':');
					list[i].Print(pText);
				}
				pText.Append('}');
				break;
			case Type.ARRAY:
				pText.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						pText.Append(',');
					list[i].Print(pText);
				}
				pText.Append(']');
				break;
			case Type.STRING:
				PrintString(pText, str);
				break;
			case Type.NUMBER:
				pText.Append(isInteger ? integer.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.BOOL:
				pText.Append(b ? "true" : "false");
				break;
			default:
				pText.Append("null");
				break;
		}
	}

	static void PrintString(StringBuilder pText, string pValue)
	{
		pText.Append('"').Append(JsonEncodedText.Encode(pValue, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).Value).Append('"');
	}
}
