// Host: the HeroMulti prefab (Resources "HeroMulti", made by PhotonNetwork.Instantiate in Multi1): the stage hero's
// body and children with PlayerControllerMulti and its PhotonView, which observes the hero's transform.
using UnityEngine;
using static Host.Make;

namespace Host.Prefabs
{
	static class HeroMulti
	{
		public static void Build()
		{
			var pc = Scenes.Stage.Hero<PlayerControllerMulti>("HeroMulti");
			pc.view = Add<PhotonView>(pc.gameObject, v => v.observed = pc.transform);
			pc.checkTouch = ((PlayerController)pc).checkTouch;
			Engine.AddPrefab("HeroMulti", pc.gameObject);
		}
	}
}
