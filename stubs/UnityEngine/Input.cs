// Stand-in for the Unity engine: Input (injected by the host for one frame), Touch, Screen and Camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<string> keys = new HashSet<string>();
		static readonly List<Touch> touches = new List<Touch>();
		static bool mouseDown;
		static Vector3 mouse;

		// Host side: each lives for the next frame only.
		public static void InjectKey(string key) { keys.Add(key); }
		public static void InjectTouch(Vector2 screen) { touches.Add(new Touch { fingerId = touches.Count, position = screen, phase = TouchPhase.Began }); }
		public static void InjectMouse(Vector2 screen) { mouseDown = true; mouse = screen; }

		public static bool GetKeyDown(string name) { return keys.Contains(name); }
		// A touch counts as mouse button 0, as the host simulates the mouse from touches.
		public static bool GetMouseButtonDown(int button) { return button == 0 && (mouseDown || touches.Count > 0); }
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void Clear()
		{
			keys.Clear();
			touches.Clear();
			mouseDown = false;
		}
	}

	public static class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	// Orthographic mapping around the camera's position.
	public class Camera : Behaviour
	{
		internal static Camera fallback;

		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// First active camera tagged MainCamera, else a built-in one at the origin.
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.comps)
					if (c is Camera && !c.destroyed && ((Camera)c).enabled && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy)
						return (Camera)c;
				if (fallback == null)
				{
					GameObject go = new GameObject("Main Camera", false);
					go.tag = "MainCamera";
					fallback = (Camera)go.AddComponent(typeof(Camera));
				}
				return fallback;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
	}
}
