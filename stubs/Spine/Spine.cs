// Stand-in for the Spine runtime and its Unity renderer (Spine, Spine.Unity, Spine.Unity.Modules).
// There is no skeleton data: every animation lasts 1 s; a started animation and a skin are logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public string Animation;
		public bool Loop;
		internal float time;
		internal bool done;
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete;
		readonly Component owner;
		readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();
		internal AnimationState(Component owner) => this.owner = owner;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var e = new TrackEntry { Animation = animationName, Loop = loop };
			tracks[trackIndex] = new List<TrackEntry> { e };
			Host.Log("anim " + animationName + " on " + owner.name);
			return e;
		}

		/// <summary>Queued behind the track's current entry, or played at once on an empty track.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			if (!tracks.TryGetValue(trackIndex, out var queue)) return SetAnimation(trackIndex, animationName, loop);
			var e = new TrackEntry { Animation = animationName, Loop = loop };
			queue.Add(e);
			return e;
		}

		public void ClearTracks() => tracks.Clear();

		/// <summary>An entry completes after 1 s (each cycle when looping); then the next queued one starts.</summary>
		internal void Update(float dt)
		{
			foreach (var queue in tracks.Values.ToList())
			{
				var e = queue[0];
				if (e.done || (e.time += dt) < 1) continue;
				Complete?.Invoke(e);
				if (queue.Count > 1)
				{
					queue.RemoveAt(0);
					Host.Log("anim " + queue[0].Animation + " on " + owner.name);
				}
				else if (e.Loop) e.time -= 1;
				else e.done = true;
			}
		}
	}

	public class Skeleton
	{
		readonly Component owner;
		public Color color = Color.white;
		internal Skeleton(Component owner) => this.owner = owner;
		public void SetSkin(string skinName) => Host.Log("skin " + skinName + " on " + owner.name);
		public void SetColor(Color c) => color = c;
	}
}

namespace Spine.Unity
{
	/// <summary>The renderers: a skeleton and an animation state; startingAnimation plays when enabled.</summary>
	public class SkeletonRenderer : Behaviour
	{
		Skeleton skel;
		Spine.AnimationState state;
		public string startingAnimation;
		public bool startingLoop;
		public Skeleton Skeleton => skel ??= new Skeleton(this);
		public Skeleton skeleton => Skeleton;
		public Spine.AnimationState AnimationState => state ??= new Spine.AnimationState(this);
		internal override bool Message(string method, object value = null)
		{
			if (method == "OnEnable" && startingAnimation != null) AnimationState.SetAnimation(0, startingAnimation, startingLoop);
			return false;
		}
		internal override void Tick() => state?.Update(Time.deltaTime);
		internal override void Cloned() { skel = null; state = null; }
	}

	public class SkeletonAnimation : SkeletonRenderer { }
	public class SkeletonGraphic : SkeletonRenderer { }
	public class SkeletonAnimator : SkeletonRenderer { }
}

namespace Spine.Unity.Modules
{
	public class SkeletonGhost : Behaviour
	{
		public bool ghostingEnabled;
	}
}
