// Stand-in for the Unity engine, not the engine itself: input that the host gives each frame, the
// virtual axes and buttons of the project's input settings, the screen and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, A, B, D, S, W, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> given = new HashSet<KeyCode>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		/// <summary>
		/// Stand-in only: the host says whether a key (or mouse button, as Mouse0) is held from the
		/// next frame on.
		/// </summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				given.Add(key);
			}
			else
			{
				given.Remove(key);
			}
		}

		internal static void NextFrame()
		{
			heldBefore = held;
			held = new HashSet<KeyCode>(given);
		}

		internal static void Reset()
		{
			given.Clear();
			held.Clear();
			heldBefore.Clear();
			mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && heldBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
				case "Vertical":
					return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		public static bool GetButtonDown(string buttonName)
		{
			if (buttonName == "interact")
			{
				return GetKeyDown(KeyCode.Space);
			}
			throw new ArgumentException("Input Button " + buttonName + " is not setup.");
		}

		static float Axis(params KeyCode[] keys)
		{
			return keys.Any(GetKey) ? 1 : 0;
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); }
		}

		/// <summary>
		/// The ray from the camera through a screen pixel, in a perspective of fieldOfView degrees
		/// from top to bottom.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
