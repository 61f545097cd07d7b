// Stand-in for the Spine runtime (spine-unity 3.x): the animation set on each track is kept, nothing drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public void SetToSetupPose() { }
	}

	public class Animation
	{
		public string Name;
	}

	public class TrackEntry
	{
		public Animation Animation;
		public bool Loop;
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return tracks[trackIndex] = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };
		}

		// For the host's view of what plays.
		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry e;
			return tracks.TryGetValue(trackIndex, out e) ? e : null;
		}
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
