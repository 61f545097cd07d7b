// Stand-in for the Spine runtime (spine-unity 3.x): nothing drawn, so nothing to keep of what plays.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public void SetToSetupPose() { }
	}

	public class AnimationState
	{
		public void SetAnimation(int trackIndex, string animationName, bool loop) { }
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public Spine.AnimationState state;
		Skeleton skeleton;

		public Skeleton Skeleton { get { return skeleton; } }

		// As spine-unity, the state and skeleton are made when the component wakes, one per copy.
		void Awake()
		{
			state = new Spine.AnimationState();
			skeleton = new Skeleton();
		}
	}
}
