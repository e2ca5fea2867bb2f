using UnityEngine;

//	The ocean floor's terrain; PropManager lays the floor copies out by its width
public class HeightmapGenerator : MonoBehaviour
{
	/// <summary>
	/// Nothing in this class sets it; it is serialized with the component.
	/// </summary>
	public Vector3 size;
}
