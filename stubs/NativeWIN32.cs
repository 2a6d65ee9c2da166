// Stand-in for the Windows hot-key API (RegisterHotKey, UnregisterHotKey and the last error's
// text). PressKey stands for the user pressing a key: like Windows, it sends WM_HOTKEY to the
// window that holds the key.
namespace EPControl
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Windows.Forms;

	public class NativeWIN32
	{
		public const int WM_HOTKEY = 0x0312;

		/// <summary>
		/// Window and id of each registration, by modifiers and key.
		/// </summary>
		static Dictionary<long, KeyValuePair<IntPtr, int>> hotKeys = new Dictionary<long, KeyValuePair<IntPtr, int>>();
		static string sLastError = "";

		static long HotKey(int fsModifiers, Keys vk)
		{
			return ((long)fsModifiers << 32) | (long)vk;
		}

		/// <summary>
		/// Refuses a key that another registration holds.
		/// </summary>
		public static bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, Keys vk)
		{
			if (hotKeys.ContainsKey(HotKey(fsModifiers, vk)))
			{
				sLastError = "Hot key is already registered.";
				return false;
			}
			hotKeys[HotKey(fsModifiers, vk)] = new KeyValuePair<IntPtr, int>(hWnd, id);
			return true;
		}

		public static bool UnregisterHotKey(IntPtr hWnd, int id)
		{
			foreach (KeyValuePair<long, KeyValuePair<IntPtr, int>> reg in hotKeys)
			{
				if (reg.Value.Key == hWnd && reg.Value.Value == id)
				{
					hotKeys.Remove(reg.Key);
					return true;
				}
			}
			sLastError = "Hot key is not registered.";
			return false;
		}

		public static string GetLastWinAPIError()
		{
			return sLastError;
		}

		/// <summary>
		/// The user presses vk with no modifier. Returns whether a window held the key.
		/// </summary>
		public static bool PressKey(Keys vk)
		{
			KeyValuePair<IntPtr, int> reg;
			if (!hotKeys.TryGetValue(HotKey(0, vk), out reg))
				return false;
			Control window = Control.FromHandle(reg.Key);
			if (window == null)
				return false;
			Message m = Message.Create(reg.Key, WM_HOTKEY, (IntPtr)reg.Value, (IntPtr)((int)vk << 16));
			typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { m });
			return true;
		}
	}
}
