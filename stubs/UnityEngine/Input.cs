// Stand-in for the Unity engine (Time, Input, KeyCode, Debug): not Unity's code. Time advances by a
// fixed step a frame; the input of a frame is what the host set for it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 60f;

		internal static double s_Time;

		public static float time => (float)s_Time;
		public static float deltaTime => Step;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow,
	}

	public static class Input
	{
		internal static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		internal static HashSet<int> s_MouseButtons = new HashSet<int>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
		public static bool GetMouseButton(int button) => s_MouseButtons.Contains(button);
	}

	public static class Debug
	{
		public static void Log(object message) => EngineHost.Write(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => EngineHost.Write("Warning: " + message);
		public static void LogError(object message) => EngineHost.Write("Error: " + message);
		public static void LogException(Exception exception) =>
			EngineHost.Write($"Exception: {exception.GetType().Name}: {exception.Message}\n{exception.StackTrace?.Split('\n')[0]}");
	}
}
