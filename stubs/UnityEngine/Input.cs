// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase. The host holds and releases keys,
// sets axes and touches; the game reads them as in Unity: a key is down in the first frame it is
// held and up in the first frame after its release. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Space,
		Escape,
		LeftArrow,
		RightArrow,
		LeftControl,
		JoystickButton0,
		JoystickButton1,
		JoystickButton2,
		JoystickButton7,
		JoystickButton8,
		JoystickButton10,
		JoystickButton11
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> thisFrame = new HashSet<KeyCode>();
		static HashSet<KeyCode> lastFrame = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touches = new List<Touch>();

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKeyDown(KeyCode key) { return thisFrame.Contains(key) && !lastFrame.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !thisFrame.Contains(key) && lastFrame.Contains(key); }
		public static bool GetKey(KeyCode key) { return thisFrame.Contains(key); }

		public static float GetAxis(string axisName)
		{
			return axes.TryGetValue(axisName, out float value) ? value : 0f;
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		// The host's part.
		public static void Hold(KeyCode key) { held.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		public static void SetTouches(IEnumerable<Touch> current)
		{
			touches.Clear();
			touches.AddRange(current);
		}

		internal static void NextFrame()
		{
			lastFrame = thisFrame;
			thisFrame = new HashSet<KeyCode>(held);
		}

		internal static void Reset()
		{
			held.Clear();
			thisFrame.Clear();
			lastFrame.Clear();
			axes.Clear();
			touches.Clear();
		}
	}
}
