// Stand-in for Unity 3.5's GameObject: components, tags, layers, and `active` as the object's own flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		private Transform myTransform;

		/// <summary>
		/// A plain field with no range check. Unity only accepts layers 0 to 31 and logs an error
		/// for other values.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here. Unity throws when a tag that is not defined in the project
		/// is assigned.
		/// </summary>
		public string tag = "Untagged";

		public override string name { get; set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			myTransform = (Transform)AddComponent(typeof(Transform));
			Engine.Register(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			if (register)
				Engine.Register(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return myTransform; }
		}

		internal void SetTransform(Transform t)
		{
			myTransform = t;
		}

		// Live objects get messages; prefabs are templates only.
		internal bool IsLive
		{
			get { return activeSelf && !isPrefab && !destroyed; }
		}

		public bool active
		{
			get { return activeSelf; }
			set { Engine.SetActive(this, value); }
		}

		// The children first, so a parent's OnEnable finds them active.
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform.Children())
				child.gameObject.SetActiveRecursively(state);
			active = state;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			if (type == typeof(Transform))
				return c;
			Engine.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					found.Add(c);
			return found.ToArray();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = GetComponentsInChildren(type, false);
			return found.Length > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentInChildren(typeof(T)) as T;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeSelf)
				return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in transform.Children())
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Messages.Send(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A tag that no object carries gives null here, as it does in Unity. A tag that is not
		/// defined at all also gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.active)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tag == tag && go.active)
					found.Add(go);
			return found.ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
