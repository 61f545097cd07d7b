/*
 * Base of a parsed JSON tree, and the parser that builds one. Parse hands the text to
 * System.Text.Json and Build walks the result recursively, turning objects into JSONClass, arrays
 * into JSONArray and every scalar into a JSONData holding text, so the JsonDocument can be
 * disposed once Parse returns. The base members read as empty and ignore writes. AsInt, AsFloat
 * and AsBool each convert Value on every read. The == operator makes a lazy creator equal null, so
 * a missing key tests as null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		/// <summary>
		/// On the base node, reads give a real null and writes are dropped; JSONData does not
		/// override this, so indexing a leaf gives null, not a lazy creator.
		/// </summary>
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }

		public virtual JSONNode this[string aKey] { get { return null; } set { } }

		public virtual string Value { get { return ""; } }

		public virtual int Count { get { return 0; } }

		public virtual void Add(string aKey, JSONNode aItem) { }

		public virtual JSONNode Remove(string aKey) { return null; }

		public virtual JSONNode Remove(int aIndex) { return null; }

		/// <summary>
		/// The base gives the argument straight back, removing nothing.
		/// </summary>
		public virtual JSONNode Remove(JSONNode aNode) { return aNode; }

		public virtual IEnumerable<JSONNode> Children
		{
			get { yield break; }
		}

		public override string ToString()
		{
			return "";
		}

		public virtual string ToString(string aPrefix)
		{
			return ToString();
		}

		public virtual string ToJSON(int prefix)
		{
			return ToString();
		}

		public virtual void Serialize(System.IO.BinaryWriter aWriter) { }

		// Numbers parse with the invariant culture; text that is not a whole number gives 0.
		public virtual int AsInt
		{
			get
			{
				int v;
				// A failed parse leaves v at 0: "2.0" and "3000000000" both give 0, while " 7 "
				// gives 7, since Integer allows surrounding white space.
				int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
				return v;
			}
		}

		public virtual float AsFloat
		{
			get
			{
				float v;
				// The invariant culture fixes '.' as the decimal point: "1.5" gives 1.5, but "1,5"
				// gives 0 because Float does not allow thousands separators.
				float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
				return v;
			}
		}

		public virtual bool AsBool
		{
			get
			{
				bool v;
				if (bool.TryParse(Value, out v))
					return v;
				// bool.TryParse ignores case, so "TRUE" is true; any other non-empty text counts
				// as true, so "0" and "null" give true and only "" gives false.
				return !string.IsNullOrEmpty(Value);
			}
		}

		// A lazy creator (missing key or index) equals null; otherwise nodes compare by reference.
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONLazyCreator)
				return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		/// <summary>
		/// Hashes by reference, matching the reference comparison in ==.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Only these seven characters get escapes; other control characters and non-ASCII text
		/// pass through as they are, e.g. a tab between a and b becomes a\tb.
		/// </summary>
		internal static string Escape(string aText)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
				case '\\': result.Append("\\\\"); break;
				case '\"': result.Append("\\\""); break;
				case '\n': result.Append("\\n"); break;
				case '\r': result.Append("\\r"); break;
				case '\t': result.Append("\\t"); break;
				case '\b': result.Append("\\b"); break;
				case '\f': result.Append("\\f"); break;
				default: result.Append(c); break;
				}
			}
			return result.ToString();
		}

		// Reads JSON text into JSONClass/JSONArray/JSONData nodes; returns null for text with no
		// object or array (e.g. ""). Values stay text: strings unescaped, numbers, true, false and null as written.
		public static JSONNode Parse(string aJSON)
		{
			// null, "" and white space return null without parsing; other invalid text makes
			// JsonDocument.Parse throw a JsonException.
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			// A lone scalar such as 5 or "x" also returns null.
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
				return doc.RootElement.ValueKind is JsonValueKind.Object or JsonValueKind.Array ? Build(doc.RootElement) : null;
		}

		private static JSONNode Build(JsonElement aElement)
		{
			switch (aElement.ValueKind)
			{
			case JsonValueKind.Object:
				JSONNode ctx = new JSONClass();
				foreach (JsonProperty p in aElement.EnumerateObject())
					ctx.Add(p.Name, Build(p.Value));
				return ctx;
			case JsonValueKind.Array:
				JSONNode list = new JSONArray();
				foreach (JsonElement item in aElement.EnumerateArray())
					list.Add(null, Build(item));
				return list;
			case JsonValueKind.String:
				// GetString undoes JSON escapes, so \n in the text becomes a real newline here,
				// which JSONData.ToString escapes again.
				return new JSONData(aElement.GetString());
			default:
				// Numbers, true, false and null keep their raw text: 1e3 stays "1e3", so AsFloat
				// gives 1000 but AsInt gives 0, and a JSON null becomes the text "null", whose
				// AsBool is true.
				return new JSONData(aElement.GetRawText());
			}
		}
	}
}
