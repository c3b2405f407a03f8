// Stand-in for the Unity engine: Input, set by the host for each frame. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Return, Space, Z, UpArrow, DownArrow, RightArrow, LeftArrow, RightControl }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static bool touchSupported;
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseDown;	// this frame only
		public static readonly HashSet<string> held = new HashSet<string>();	// buttons and keys
		public static readonly HashSet<string> down = new HashSet<string>();	// keys pressed this frame
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButtonDown(int button) { return mouseDown; }
		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
	}
}
