/*
 * Implements a JSON array node on a list. Reads at an index that is out of range return a
 * JSONLazyCreator for this array and do not throw. Writes at such an index append.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SimpleJSON{
	public class JSONArray : JSONNode, System.Collections.IEnumerable {
		private List<JSONNode> m_List = new List<JSONNode>();
		public override JSONNode this[int aIndex] {
			get { 
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex]; 
			}
			// With 2 items, setting index 5 appends the value at index 2.
			set { 
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value; 
			}
		}
		/// <summary>
		/// String keys are ignored: reads give a lazy creator and writes append.
		/// </summary>
		public override JSONNode this[string aKey] {
			get { return new JSONLazyCreator(this); }
			set { m_List.Add(value); }
		}

		public override int Count{
			get { return m_List.Count; }
		}
		
		public override void Add(string aKey, JSONNode aItem){
			m_List.Add(aItem);
		}
		
		public override JSONNode Remove(int aIndex)
		{
			if (aIndex<0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return tmp;
		}
		/// <summary>
		/// Returns its argument even when the node was not in the list.
		/// </summary>
		public override JSONNode Remove(JSONNode aNode)
		{
			m_List.Remove(aNode);
			return aNode;
		}
		
		public override IEnumerable<JSONNode> Children{
			get{
				foreach(JSONNode N in m_List)
					yield return N;
			}
		}
		public System.Collections.IEnumerator GetEnumerator(){
			foreach(JSONNode N in m_List)
				yield return N;
		}

		
		public override string ToString()
		{
			string s = "[ ";
			foreach (JSONNode N in m_List)
			{
				// "[ " is 2 characters, so a separator is added only after the first element.
				if (s.Length > 2) s+= ", ";
				s += N.ToString();
			}
			s+=" ]";
			return s;
		}
		public override string ToString(string aPrefix)
		{
			string s = "[ ";
			foreach (JSONNode N in m_List)
			{
				if (s.Length > 3) s+= ", ";
				s += "\n" + aPrefix + "   ";
				s+= N.ToString(aPrefix+"   ");
			}
			s+="\n" + aPrefix + "]";
			return s;
		}
		public override string ToJSON(int prefix)
		{
			// Indents children and the closing bracket by (prefix+1)*2 spaces; prefix 0 gives 2
			// spaces.
			string s = new string(' ', (prefix+1) * 2);
			string ret = "[ ";
			foreach (JSONNode N in m_List)
			{
				if (ret.Length > 3) ret += ", ";
				ret += "\n" + s;
				ret += N.ToJSON(prefix+1);
				
			}
			ret += "\n" + s + "]";
			return ret;
		}
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			// Layout is the Array tag byte, then the count as a 4-byte int, then each child in
			// order.
			aWriter.Write((byte)JSONBinaryTag.Array);
			aWriter.Write(m_List.Count);
			for(int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}
		}
	}
}
