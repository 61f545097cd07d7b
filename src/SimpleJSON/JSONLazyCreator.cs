namespace SimpleJSON
{
	// Stands for a missing key or index: reads as empty and compares equal to null; reading
	// through it again gives another one.
	internal class JSONLazyCreator : JSONNode
	{
		public JSONLazyCreator(JSONNode aNode)
		{
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
		}
	}
}
