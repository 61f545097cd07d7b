namespace SimpleJSON
{
	// Leaf node: every value (string, number, true/false) is kept as its text.
	public class JSONData : JSONNode
	{
		private string m_Data;

		public override string Value
		{
			get { return m_Data; }
		}

		public JSONData(string aData)
		{
			m_Data = aData;
		}

		public override string ToString()
		{
			return "\"" + Escape(m_Data) + "\"";
		}

		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(m_Data);
		}
	}
}
