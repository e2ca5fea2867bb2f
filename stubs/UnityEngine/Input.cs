// Stand-in for Unity's Input: keys, axes, touches and the mouse, fed by the host each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		UpArrow,
		Space
	}

	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
		private static HashSet<KeyCode> heldThisFrame = new HashSet<KeyCode>();
		private static bool touching;
		private static bool touchedLastFrame;
		private static Touch touch;

		public static Vector3 mousePosition { get; private set; }

		// Host side: press or release a key. Up drives the "Vertical" axis and Space the "Torpedo" axis.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				held.Add(key);
			else
				held.Remove(key);
		}

		// Host side: put one finger down at a screen point, or lift it.
		public static void SetTouch(Vector2 position, bool down)
		{
			touching = down;
			touch.position = position;
			mousePosition = position;
		}

		internal static void NextFrame()
		{
			heldLastFrame = heldThisFrame;
			heldThisFrame = new HashSet<KeyCode>(held);
			touch.phase = touchedLastFrame ? TouchPhase.Stationary : TouchPhase.Began;
			touchedLastFrame = touching;
		}

		internal static void Reset()
		{
			held.Clear();
			heldLastFrame = new HashSet<KeyCode>();
			heldThisFrame = new HashSet<KeyCode>();
			touching = false;
			touchedLastFrame = false;
			mousePosition = Vector3.zero;
		}

		internal static bool GetKey(KeyCode key)
		{
			return heldThisFrame.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return heldLastFrame.Contains(key) && !heldThisFrame.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			if (axisName == "Vertical")
				return GetKey(KeyCode.UpArrow) ? 1f : 0f;
			if (axisName == "Torpedo")
				return GetKey(KeyCode.Space) ? 1f : 0f;
			return 0f;
		}

		public static int touchCount
		{
			get { return touching ? 1 : 0; }
		}

		public static Touch GetTouch(int index)
		{
			return touch;
		}
	}
}
