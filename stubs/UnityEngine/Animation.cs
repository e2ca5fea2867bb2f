// Stand-in for Unity's legacy Animation: named clips with a length and events; playing clips send their
// events to the object as time passes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Once and Loop exist in this stub, while Unity's WrapMode also has Default, Clamp,
	/// PingPong and ClampForever.
	/// </summary>
	public enum WrapMode
	{
		Once = 1,
		Loop = 2
	}

	public enum QueueMode
	{
		CompleteOthers,
		PlayNow
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Once;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1f;
		public int layer;
		public bool enabled;
		internal AnimationClip clip;
		internal bool queued;

		public string name
		{
			get { return clip.name; }
		}

		public float length
		{
			get { return clip.length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		// The default clip plays when the object becomes active.
		public bool playAutomatically = true;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized]
		private Dictionary<string, AnimationState> states;

		// A state takes its clip's own name: the start adds each clip under that name, so newName is not kept.
		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
		}

		private Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips)
						states[c.name] = new AnimationState { clip = c };
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return States.TryGetValue(name, out state) ? state : null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return States.Values.GetEnumerator();
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in States.Values)
					if (state.enabled)
						return true;
				return false;
			}
		}

		private bool Start(string name, bool stopLayer, bool restart)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				Debug.Log("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			if (stopLayer)
				foreach (AnimationState other in States.Values)
					if (other != state && other.layer == state.layer)
						Stop(other);
			if (restart || !state.enabled)
				state.time = 0f;
			state.enabled = true;
			state.queued = false;
			return true;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			return Start(animation, true, false);
		}

		public void CrossFade(string animation)
		{
			Start(animation, true, false);
		}

		/// <summary>
		/// fadeLength is ignored here: the clip plays at once and the others on its layer stop at
		/// once, unlike Unity, which fades over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Start(animation, true, false);
		}

		/// <summary>
		/// Turns the state on at full effect at once, unlike Unity, which fades it in.
		/// </summary>
		public void Blend(string animation)
		{
			Start(animation, false, false);
		}

		/// <summary>
		/// Unity makes a queued copy of the state and returns it, but this stub marks the state
		/// itself as queued and returns nothing.
		/// </summary>
		public void PlayQueued(string animation, QueueMode queue)
		{
			AnimationState state = this[animation];
			if (queue == QueueMode.PlayNow || state == null || !LayerBusy(state.layer))
				Start(animation, true, true);
			else
				state.queued = true;
		}

		public void CrossFadeQueued(string animation)
		{
			PlayQueued(animation, QueueMode.CompleteOthers);
		}

		private bool LayerBusy(int layer)
		{
			foreach (AnimationState state in States.Values)
				if (state.enabled && state.layer == layer)
					return true;
			return false;
		}

		public void Stop()
		{
			foreach (AnimationState state in States.Values)
			{
				Stop(state);
				state.queued = false;
			}
		}

		private static void Stop(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
		}

		// Advances the playing clips and sends each event whose time is passed.
		private void Advance(float dt)
		{
			foreach (AnimationState state in new List<AnimationState>(States.Values))
			{
				if (!state.enabled || !gameObject.IsLive)
					continue;
				float from = state.time;
				state.time += dt * state.speed;
				float length = state.clip.length;
				if (state.time < length)
				{
					Fire(state, from, state.time, false);
					continue;
				}
				Fire(state, from, length, true);
				if (state.clip.wrapMode == WrapMode.Loop)
				{
					state.time = length > 0f ? state.time % length : 0f;
					Fire(state, 0f, state.time, false);
				}
				else
				{
					Stop(state);
					foreach (AnimationState next in States.Values)
						if (next.queued && next.layer == state.layer)
						{
							Start(next.name, true, true);
							break;
						}
				}
			}
		}

		private void Fire(AnimationState state, float from, float to, bool includeEnd)
		{
			foreach (AnimationEvent evt in state.clip.events.ToArray())
				if (evt.time >= from && (evt.time < to || includeEnd && evt.time <= to) && to > from)
					gameObject.SendMessage(evt.functionName, null, SendMessageOptions.RequireReceiver);
		}

		internal static void Tick(float dt)
		{
			if (dt <= 0f)
				return;
			foreach (Object o in Engine.FindLive(typeof(Animation)))
				if (((Animation)o).isEnabled)
					((Animation)o).Advance(dt);
		}
	}
}
