/*
 * Stores a JSON object as a string-keyed dictionary of child nodes, with access by name and by
 * position, removal by key, index or node, three text renderings and a binary writer. Every
 * rendering and Serialize walk the same dictionary in its enumeration order, which is also the
 * order the integer indexer and Remove(int) count by. JSON.Parse only hands its text to
 * JSONNode.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SimpleJSON
{
	public class JSONClass : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
		
		#region IEnumerable 
		/// <summary>
		/// Yields KeyValuePair entries rather than bare nodes; Children yields the values alone.
		/// </summary>
		public IEnumerator GetEnumerator() 
		{ 
			foreach(KeyValuePair<string, JSONNode> N in m_Dict)
				yield return N; 
		}
		#endregion IEnumerable
		#region override
		public override JSONNode this[string aKey]
		{
			get
			{
				// A missing key is not added here; the getter returns a JSONLazyCreator built from
				// this object and the key.
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				else
					return new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return null;
				// ElementAt walks the dictionary up to the position, so positional access follows
				// enumeration order and costs a scan.
				return m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return;
				string key = m_Dict.ElementAt(aIndex).Key;
				m_Dict[key] = value;
			}
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}
		
		public override void Add(string aKey, JSONNode aItem)
		{
			// A null or empty key is replaced with a fresh GUID string, so such items are always
			// added and never overwrite another entry.
			if (!string.IsNullOrEmpty(aKey))
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			}
			else
				m_Dict.Add(Guid.NewGuid().ToString(), aItem);
		}

		public override JSONNode Remove(string aKey)
		{
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode tmp = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return tmp;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			var item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			try
			{
				// First throws when no value matches under JSONNode's == operator, and the catch
				// turns that into a null return.
				var item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
				return aNode;
			}
			catch
			{
				return null;
			}
		}

		public override IEnumerable<JSONNode> Children
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}


		public override string ToString()
		{
			string result = "{";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				// result starts as "{" (length 1), so no comma goes before the first pair and one
				// goes before each later pair.
				if (result.Length > 2)
					result += ", ";
				result += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
			}
			result += "}";
			return result;
		}

		public override string ToString(string aPrefix)
		{
			string result = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				if (result.Length > 3)
					result += ", ";
				result += "\n" + aPrefix + "   ";
				result += "\"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
			}
			result += "\n" + aPrefix + "}";
			return result;
		}
		
		public override string ToJSON(int prefix)
		{
			// The indent is two spaces per level, counting one level more than prefix: prefix 0
			// gives 2 spaces, and children are rendered with prefix 1.
			string s = new string(' ', (prefix+1) * 2);
			string result = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				if (result.Length > 3)
					result += ", ";
				result += "\n" + s;
				result += string.Format("\"{0}\": {1}", Escape(N.Key), N.Value.ToJSON(prefix + 1));
			}
			result += "\n" + s + "}";
			return result;
		}

		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Class);
			// The layout is a tag byte, an Int32 entry count, then for each entry the key string
			// followed by the child's own serialized form.
			aWriter.Write(m_Dict.Count);
			foreach(string K in m_Dict.Keys)
			{
				aWriter.Write(K);
				m_Dict[K].Serialize(aWriter);
			}
		}

		#endregion override
	}


	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
