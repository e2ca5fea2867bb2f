// Stand-in for Unity's coroutines: run to the first yield at once, then resumed each frame by the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool finished;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;
	}

	internal static class Coroutines
	{
		private static readonly List<Coroutine> running = new List<Coroutine>();

		internal static void Clear()
		{
			running.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			running.Add(co);
			Advance(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					Finish(co);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(co);
				return;
			}
			object current = co.routine.Current;
			co.waitFor = null;
			co.resumeTime = 0f;
			co.resumeFrame = Time.frameCount + 1;
			// Any other yielded value only waits one frame here. In Unity, WaitForEndOfFrame
			// resumes later in the same frame.
			if (current is WaitForSeconds)
				co.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
			else if (current is Coroutine)
				co.waitFor = (Coroutine)current;
			else if (current is IEnumerator)
				co.waitFor = Start(co.owner, (IEnumerator)current);
		}

		private static void Finish(Coroutine co)
		{
			co.finished = true;
			running.Remove(co);
		}

		// Resumes each coroutine whose wait is over; called once a frame after Update.
		internal static void Tick()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.finished)
					continue;
				if (co.waitFor != null && !co.waitFor.finished)
					continue;
				if (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime)
					continue;
				Advance(co);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.ToArray())
				if (co.owner == (object)owner)
					Finish(co);
		}
	}
}
