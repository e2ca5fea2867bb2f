// Stand-in for Unity's perspective Camera and GeometryUtility: viewport points and frustum culling.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor = Color.black;

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindLive(typeof(Camera)))
					if (((Camera)o).isEnabled && ((Camera)o).CompareTag("MainCamera"))
						return (Camera)o;
				return null;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// x and y from 0 to 1 across the view, z the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class GeometryUtility
	{
		// Six planes facing into the view: left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 eye = camera.transform.position;
			Vector3 forward = camera.transform.forward;
			Vector3 bottomLeft = camera.ViewportToWorldPoint(new Vector3(0f, 0f, 1f)) - eye;
			Vector3 topLeft = camera.ViewportToWorldPoint(new Vector3(0f, 1f, 1f)) - eye;
			Vector3 topRight = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 1f)) - eye;
			Vector3 bottomRight = camera.ViewportToWorldPoint(new Vector3(1f, 0f, 1f)) - eye;
			List<Plane> planes = new List<Plane>();
			foreach (Vector3[] edge in new[] { new[] { bottomLeft, topLeft }, new[] { topRight, bottomRight }, new[] { bottomRight, bottomLeft }, new[] { topLeft, topRight } })
			{
				Vector3 normal = Vector3.Cross(edge[0], edge[1]).normalized;
				if (Vector3.Dot(normal, forward) < 0f)
					normal = -normal;
				planes.Add(new Plane(normal, eye));
			}
			planes.Add(new Plane(forward, eye + forward * camera.nearClipPlane));
			planes.Add(new Plane(-forward, eye + forward * camera.farClipPlane));
			return planes.ToArray();
		}

		// False when the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal;
				Vector3 farthest = new Vector3(n.x >= 0f ? bounds.max.x : bounds.min.x, n.y >= 0f ? bounds.max.y : bounds.min.y, n.z >= 0f ? bounds.max.z : bounds.min.z);
				if (plane.GetDistanceToPoint(farthest) < 0f)
					return false;
			}
			return true;
		}
	}
}
