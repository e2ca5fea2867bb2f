// Stand-ins for Unity's renderers, materials, lights, particles, TextMesh and GUITexture: state only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		/// <summary>
		/// The string is kept as the name, unlike Unity, whose string constructor takes shader
		/// source.
		/// </summary>
		public Material(string name)
		{
			this.name = name;
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName);
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.black;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		internal bool isEnabled = true;
		[NonSerialized]
		private Material[] ownMaterials;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; ownMaterials = null; }
		}

		// As in Unity, touching material or materials gives this renderer its own copies.
		public Material[] materials
		{
			get
			{
				if (ownMaterials == null)
					ownMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
				return ownMaterials;
			}
		}

		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
		}

		// Placeholder art is a unit cube at the object.
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;

		/// <summary>
		/// Play and Stop do nothing here, unlike Unity, where they start and stop the particles.
		/// </summary>
		public void Play()
		{
		}

		public void Play(bool withChildren)
		{
		}

		public void Stop(bool withChildren)
		{
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
