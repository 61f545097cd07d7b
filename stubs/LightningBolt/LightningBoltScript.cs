// Stand-in for Digital Ruby Lightning Bolt: the bolt's end points only, nothing drawn.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
	public class LightningBoltScript : MonoBehaviour
	{
		public GameObject StartObject;
		public GameObject EndObject;
	}
}
