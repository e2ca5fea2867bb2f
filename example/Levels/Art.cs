using UnityEngine;

//	Placeholder art for the game level's objects: clips with their lengths and events, bodies, colliders,
//	renderers and lights, and the layers the scripts check
public static class Art
{
	public const int Default = 0;
	public const int Player = 8;
	public const int Enemy = 9;
	public const int Pickup = 10;
	public const int Rock = 11;
	public const int Ring = 12;
	public const int PlayerShot = 13;
	public const int EnemyShot = 14;
	public const int Support = 17;
	public const int Beam = 20;
	public const int Torpedo = 21;
	public const int Reflective = 22;
	public const int Prop = 24;
	
	public static AnimationClip Clip (string name, float length, params AnimationEvent[] events)
	{
		AnimationClip clip = new AnimationClip(name, length);
		
		foreach(AnimationEvent animationEvent in events)
		{
			clip.AddEvent(animationEvent);
		}
		
		return clip;
	}
	
	public static AnimationClip Loop (string name, float length, params AnimationEvent[] events)
	{
		AnimationClip clip = Clip(name, length, events);
		clip.wrapMode = WrapMode.Loop;
		return clip;
	}
	
	public static AnimationEvent Event (float time, string method)
	{
		return new AnimationEvent { time = time, functionName = method };
	}
	
	public static Animation Animate (GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		
		foreach(AnimationClip clip in clips)
		{
			animation.AddClip(clip, clip.name);
		}
		
		return animation;
	}
	
	//	Moved by the scripts, not by gravity; kinematic for characters, free for shots that are pushed by forces
	public static Rigidbody Body (GameObject go, bool kinematic)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = kinematic;
		return body;
	}
	
	public static BoxCollider Box (GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
	
	public static SphereCollider Sphere (GameObject go, float radius, bool trigger)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		return sphere;
	}
	
	public static T Mesh<T> (GameObject go) where T : Renderer
	{
		T mesh = go.AddComponent<T>();
		mesh.sharedMaterial = new Material(go.name);
		return mesh;
	}
	
	//	An empty child at a place on its parent
	public static Transform Point (Transform parent, string name, Vector3 localPosition)
	{
		Transform point = Make.Object(name, parent).transform;
		point.localPosition = localPosition;
		return point;
	}
	
	public static Light Light (Transform parent, string name)
	{
		return Make.Object(name, parent).AddComponent<Light>();
	}
	
	//	An object of the play field, on its layer
	public static GameObject Object (string name, int layer)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		return go;
	}
}
