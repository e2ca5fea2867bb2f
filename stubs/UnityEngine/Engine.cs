// Stand-in for Unity's player loop: the object registry, activation, levels and the frame step that the host drives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		private static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		private static int building;
		private static int pendingLevel = -1;

		// The host prints each level that is loaded.
		public static event Action<string> LevelLoaded;

		public static bool QuitRequested { get; internal set; }

		internal static int LoadedLevel { get; private set; }

		internal static string LoadedLevelName { get; private set; }

		internal static bool Building
		{
			get { return building > 0; }
		}

		// Host side: a level is a builder that makes its objects in code.
		public static void RegisterLevel(string name, Action build)
		{
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		// Host side: the objects of a template hierarchy get no messages and are not found.
		public static GameObject MarkPrefab(GameObject root)
		{
			root.isPrefab = true;
			foreach (Transform child in root.transform.Children())
				MarkPrefab(child.gameObject);
			return root;
		}

		// Objects made while building get their Awake and OnEnable afterwards, in creation order.
		public static void Build(Action builder)
		{
			int first = objects.Count;
			building++;
			try
			{
				builder();
			}
			finally
			{
				building--;
			}
			// One that an earlier Awake already showed has had its messages.
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				Animation animation = go.animation;
				if (animation != null && animation.playAutomatically && go.IsLive)
					animation.Play();
				foreach (MonoBehaviour script in Scripts(go))
					if (go.IsLive && !script.awoken)
						Activate(script);
			}
		}

		// Host side: forget every object, level and timer, for a fresh start in the same process.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			toDestroy.Clear();
			levels.Clear();
			Coroutines.Clear();
			Physics.Clear();
			Time.Reset();
			Input.Reset();
			pendingLevel = -1;
			building = 0;
			QuitRequested = false;
			LevelLoaded = null;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.IsLive)
					yield return go;
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.GetComponents(type))
					yield return c;
			}
		}

		private static IEnumerable<MonoBehaviour> Scripts(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					yield return (MonoBehaviour)c;
		}

		private static void Activate(MonoBehaviour script)
		{
			if (!script.awoken)
			{
				script.awoken = true;
				Messages.Send(script, "Awake", null, false);
			}
			if (script.isEnabled && script.gameObject.IsLive && !script.destroyed)
				Messages.Send(script, "OnEnable", null, true);
		}

		// A new live object: Awake and OnEnable at once, or after the level builder returns.
		internal static void Activated(GameObject go)
		{
			if (!Building && go.IsLive)
				ActivateComponents(go);
		}

		private static void ActivateComponents(GameObject go)
		{
			Animation animation = go.animation;
			if (animation != null && animation.playAutomatically)
				animation.Play();
			foreach (MonoBehaviour script in Scripts(go))
				if (go.IsLive)
					Activate(script);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour && !Building && c.gameObject.IsLive)
				Activate((MonoBehaviour)c);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf == value)
				return;
			go.activeSelf = value;
			if (go.isPrefab || go.destroyed || Building)
				return;
			if (value)
			{
				ActivateComponents(go);
				return;
			}
			// What was playing starts over when the object is shown again.
			if (go.animation != null)
				go.animation.Stop();
			foreach (MonoBehaviour script in Scripts(go))
			{
				if (script.awoken && script.isEnabled)
					Messages.Send(script, "OnDisable", null, false);
				Coroutines.StopAll(script);
			}
		}

		internal static void SetEnabled(Behaviour behaviour, bool value)
		{
			if (behaviour.isEnabled == value)
				return;
			behaviour.isEnabled = value;
			MonoBehaviour script = behaviour as MonoBehaviour;
			if (script == null || !script.awoken || !script.gameObject.IsLive)
				return;
			Messages.Send(script, value ? "OnEnable" : "OnDisable", null, true);
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				DestroyComponent((Component)obj);
				return;
			}
			foreach (Transform child in go.transform.Children())
				DestroyNow(child.gameObject);
			bool live = go.IsLive;
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c, live);
			go.destroyed = true;
			go.transform.SetParentLocal(null);
			objects.Remove(go);
		}

		private static void DestroyComponent(Component c)
		{
			DestroyComponent(c, c.gameObject.IsLive);
			c.gameObject.components.Remove(c);
		}

		private static void DestroyComponent(Component c, bool live)
		{
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null && script.awoken)
			{
				if (live && script.isEnabled)
					Messages.Send(script, "OnDisable", null, false);
				Messages.Send(script, "OnDestroy", null, false);
				Coroutines.StopAll(script);
			}
			c.destroyed = true;
		}

		public static void LoadLevel(string name)
		{
			pendingLevel = levels.FindIndex(l => l.Key == name);
			if (pendingLevel < 0)
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		// Leaves the current level: what was not kept goes, then the new level is built.
		private static void DoLoadLevel(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.isPrefab)
					DestroyNow(go);
			LoadedLevel = index;
			LoadedLevelName = levels[index].Key;
			if (LevelLoaded != null)
				LevelLoaded(LoadedLevelName);
			Build(levels[index].Value);
		}

		internal static void Quit()
		{
			foreach (GameObject go in LiveObjects())
				foreach (MonoBehaviour script in Scripts(go))
					Messages.Send(script, "OnApplicationQuit", null, false);
			QuitRequested = true;
		}

		// One frame: time, input, physics, Start and Update, coroutines, animation, LateUpdate, then destruction and level loads.
		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.NextFrame();
			if (Time.deltaTime > 0f)
				Physics.Simulate(Time.deltaTime);
			foreach (GameObject go in LiveObjects())
				foreach (MonoBehaviour script in Scripts(go))
					if (script.isEnabled && go.IsLive)
					{
						if (!script.started)
						{
							script.started = true;
							Messages.Send(script, "Start", null, true);
						}
						Messages.Send(script, "Update", null, false);
					}
			Coroutines.Tick();
			Animation.Tick(Time.deltaTime);
			foreach (GameObject go in LiveObjects())
				foreach (MonoBehaviour script in Scripts(go))
					if (script.isEnabled && go.IsLive)
						Messages.Send(script, "LateUpdate", null, false);
			foreach (KeyValuePair<Object, float> entry in toDestroy.ToArray())
				if (entry.Value <= Time.time)
				{
					toDestroy.Remove(entry);
					DestroyNow(entry.Key);
				}
			if (pendingLevel >= 0 && pendingLevel < levels.Count)
			{
				int index = pendingLevel;
				pendingLevel = -1;
				DoLoadLevel(index);
			}
		}

		// Runs whole frames for the given game time, at least one.
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++)
				Step();
		}
	}
}
