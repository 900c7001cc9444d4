// Stand-in for the Unity engine: Input, whose keys, buttons, axes and mouse position the host sets (EngineHost.SetKey...).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, B, N, Space, Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		internal static bool[] buttons = new bool[3], lastButtons = new bool[3];
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey => keys.Count > 0 || buttons[0] || buttons[1] || buttons[2];
		public static bool anyKeyDown => !lastKeys.IsSupersetOf(keys) || GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2);
		/// <summary>
		/// An axis that was never set reads 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
		public static bool GetMouseButton(int button) => buttons[button];
		public static bool GetMouseButtonDown(int button) => buttons[button] && !lastButtons[button];
		public static bool GetMouseButtonUp(int button) => !buttons[button] && lastButtons[button];
	}
}
