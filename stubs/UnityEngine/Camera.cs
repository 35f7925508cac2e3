// Stand-in for UnityEngine.Camera (Unity engine, not available here): view settings, and the world/screen/viewport conversions computed
// from the transform's position and rotation and the Screen size with a plain perspective or orthographic projection. Draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);

		// Normalized viewport rectangle (0..1 of the screen).
		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = Rect.MinMaxRect(Mathf.Clamp01(value.xMin), Mathf.Clamp01(value.yMin), Mathf.Clamp01(value.xMax), Mathf.Clamp01(value.yMax)); }
		}
		public Rect pixelRect
		{
			get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

		// Enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera))) { Camera c = (Camera)o; if (c.enabled) list.Add(c); }
				return list.ToArray();
			}
		}

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all) if (c.CompareTag("MainCamera")) return c;
				return all.Length > 0 ? all[0] : null;
			}
		}
		// Nothing is being rendered here: the camera that would render is the main one.
		public static Camera current { get { return main; } }

		Vector3 Pos { get { Transform t = transform; return t != null ? t.position : Vector3.zero; } }
		Quaternion Rot { get { Transform t = transform; return t != null ? t.rotation : Quaternion.identity; } }

		// Half extents of the view at distance z (z ignored for orthographic).
		void HalfSize(float z, out float hw, out float hh)
		{
			if (orthographic) hh = orthographicSize;
			else hh = z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			hw = hh * aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(Rot) * (position - Pos);
			float hw, hh;
			HalfSize(v.z, out hw, out hh);
			if (!orthographic && v.z == 0f) return new Vector3(0.5f, 0.5f, 0f);
			return new Vector3(0.5f + 0.5f * v.x / hw, 0.5f + 0.5f * v.y / hh, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hw, hh;
			HalfSize(position.z, out hw, out hh);
			Vector3 v = new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
			return Pos + Rot * v;
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? Rot * Vector3.forward : near - Pos;
			return new Ray(near, dir);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
