// Replacement for the Control Freak 2 input plug-in (ControlFreak2.CF2Input): keys answer from the
// state that the host sets with Press and Release. Down and Up are true on the first frame after
// the change only.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>(), upFrame = new Dictionary<KeyCode, int>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
		public static bool GetKeyUp(KeyCode key) => upFrame.TryGetValue(key, out int f) && f == Time.frameCount;

		/// <summary>The host's call: the key is held from the next frame on.</summary>
		public static void Press(KeyCode key)
		{
			if (held.Add(key))
				downFrame[key] = Time.frameCount + 1;
		}

		/// <summary>The host's call: the key is up from the next frame on.</summary>
		public static void Release(KeyCode key)
		{
			if (held.Remove(key))
				upFrame[key] = Time.frameCount + 1;
		}

		internal static void Reset()
		{
			held.Clear();
			downFrame.Clear();
			upFrame.Clear();
		}
	}
}
