// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the script side of a game object.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized]
		private GameObject owner;

		internal virtual void Attach(GameObject go)
		{
			owner = go;
			go.components.Add(this);
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner.GetComponentsInChildren<T>();
		}

		/// <summary>
		/// This stub only compares the text, so a tag that is not defined just gives false, unlike
		/// Unity, which reports an error.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return owner.tag == tag;
		}

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { Engine.SetEnabled(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool awoken;
		[NonSerialized]
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}
	}
}
