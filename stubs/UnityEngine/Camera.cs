// Stand-in for the Unity engine: Camera, a perspective camera whose main one is found by the MainCamera tag.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
					foreach (Camera c in g.GetComponents<Camera>())
						if (c.enabled) return c;
				return null;
			}
		}

		// Screen pixels (x, y) and a distance z in front of the camera, through the vertical field of view.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = p.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f), w = h * Screen.width / Screen.height;
			return transform.position + transform.rotation * new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, p.z);
		}
	}
}
