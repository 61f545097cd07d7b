using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }

		public virtual JSONNode this[string aKey] { get { return null; } set { } }

		public virtual string Value { get { return ""; } }

		public virtual int Count { get { return 0; } }

		public virtual void Add(string aKey, JSONNode aItem) { }

		public virtual JSONNode Remove(string aKey) { return null; }

		public virtual JSONNode Remove(int aIndex) { return null; }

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
				int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
				return v;
			}
		}

		public virtual float AsFloat
		{
			get
			{
				float v;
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

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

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
		// object or array (e.g. ""). Values stay text; whitespace outside quotes is dropped.
		public static JSONNode Parse(string aJSON)
		{
			Stack<JSONNode> stack = new Stack<JSONNode>();
			JSONNode ctx = null;
			StringBuilder token = new StringBuilder();
			string tokenName = "";
			bool quoteMode = false;
			bool quoted = false;
			for (int i = 0; i < aJSON.Length; i++)
			{
				char c = aJSON[i];
				if (quoteMode && c != '"' && c != '\\')
				{
					token.Append(c);
					continue;
				}
				switch (c)
				{
				case '{':
				case '[':
					JSONNode node = c == '{' ? (JSONNode)new JSONClass() : new JSONArray();
					if (ctx != null)
						AddTo(ctx, tokenName, node);
					stack.Push(node);
					ctx = node;
					tokenName = "";
					token.Length = 0;
					quoted = false;
					break;
				case '}':
				case ']':
					if (stack.Count == 0)
						throw new Exception("JSON Parse: Too many closing brackets");
					stack.Pop();
					if (token.Length > 0 || quoted)
						AddTo(ctx, tokenName, new JSONData(token.ToString()));
					tokenName = "";
					token.Length = 0;
					quoted = false;
					if (stack.Count > 0)
						ctx = stack.Peek();
					break;
				case ':':
					tokenName = token.ToString();
					token.Length = 0;
					quoted = false;
					break;
				case '"':
					quoteMode = !quoteMode;
					quoted = true;
					break;
				case ',':
					if (token.Length > 0 || quoted)
						AddTo(ctx, tokenName, new JSONData(token.ToString()));
					tokenName = "";
					token.Length = 0;
					quoted = false;
					break;
				case '\\':
					i++;
					if (quoteMode && i < aJSON.Length)
					{
						switch (aJSON[i])
						{
						case 't': token.Append('\t'); break;
						case 'r': token.Append('\r'); break;
						case 'n': token.Append('\n'); break;
						case 'b': token.Append('\b'); break;
						case 'f': token.Append('\f'); break;
						case 'u':
							token.Append((char)int.Parse(aJSON.Substring(i + 1, 4), NumberStyles.AllowHexSpecifier));
							i += 4;
							break;
						default: token.Append(aJSON[i]); break;
						}
					}
					break;
				case ' ':
				case '\t':
				case '\r':
				case '\n':
					break;
				default:
					token.Append(c);
					break;
				}
			}
			if (quoteMode)
				throw new Exception("JSON Parse: Quotation marks seems to be messed up.");
			return ctx;
		}

		private static void AddTo(JSONNode ctx, string aName, JSONNode aItem)
		{
			if (ctx is JSONArray)
				ctx.Add(null, aItem);
			else if (aName != "")
				ctx.Add(aName, aItem);
		}
	}
}
