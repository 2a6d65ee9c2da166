namespace EPFunKey
{
	using System;
	using System.Windows.Forms;
	using EPControl;

	/// <summary>
	/// The KeyPress event. It stands for every key in the table below, each key being an event of
	/// its own whose ID is BaseEventID plus the key code.
	/// </summary>
	public class KeyEvents : IEvent
	{
		/// <summary>
		/// Keys a user may pick: letters, digits, then the keys below. F1 and F3 to F11 have
		/// function key events of their own.
		/// </summary>
		static Keys[] KeyTable;
		static string[] KeyDescs;

		clsEPEvent emKeyPress;
		clsEPEvent[] keyEvents;

		static KeyEvents()
		{
			Keys[] otherKeys = { Keys.F2, Keys.F12, Keys.Insert, Keys.Delete, Keys.Home, Keys.End, Keys.PageUp, Keys.PageDown, Keys.Left, Keys.Up, Keys.Right, Keys.Down };
			string[] otherDescs = { "F2", "F12", "Insert", "Delete", "Home", "End", "Page Up", "Page Down", "Left Arrow", "Up Arrow", "Right Arrow", "Down Arrow" };
			KeyTable = new Keys[36 + otherKeys.Length];
			KeyDescs = new string[KeyTable.Length];
			for (int i = 0; i < 26; ++i)
			{
				KeyTable[i] = Keys.A + i;
				KeyDescs[i] = ((char)('A' + i)).ToString();
			}
			for (int i = 0; i < 10; ++i)
			{
				KeyTable[26 + i] = Keys.D0 + i;
				KeyDescs[26 + i] = i.ToString();
			}
			otherKeys.CopyTo(KeyTable, 36);
			otherDescs.CopyTo(KeyDescs, 36);
		}

		public KeyEvents(int eventID)
		{
			emKeyPress = new clsEPEvent(eventID);
			keyEvents = new clsEPEvent[KeyCount];
			for (int i = 0; i < KeyCount; ++i)
				keyEvents[i] = new clsEPEvent(BaseEventID + (int)KeyTable[i]);
		}

		public static int KeyCount
		{
			get
			{
				return KeyTable.Length;
			}
		}

		public static Keys GetKeyCode(int index)
		{
			return KeyTable[index];
		}

		public static string GetKeyDesc(int index)
		{
			return KeyDescs[index];
		}

		public static string GetKeyNameByKeyCode(int keyCode)
		{
			int index = Array.IndexOf(KeyTable, (Keys)keyCode);
			if (index < 0)
				return "";
			return KeyDescs[index];
		}

		public static string GetKeyDescriptionByKeyCode(int keyCode)
		{
			string name = GetKeyNameByKeyCode(keyCode);
			if (name == "")
				return "";
			return "Occurs when the user presses " + name + " key.";
		}

		/// <summary>
		/// Lies above the KeyPress event's own ID, so that lower IDs stay with
		/// FunctionKeys.EventIDtoIndex.
		/// </summary>
		public int BaseEventID
		{
			get
			{
				return emKeyPress.EventID + 1;
			}
		}

		public clsEPEvent this[int index]
		{
			get
			{
				return keyEvents[index];
			}
		}

		public bool HasHandler(int index)
		{
			return keyEvents[index].hasHandler();
		}

		/// <summary>
		/// Null for a key outside the table.
		/// </summary>
		public IEvent GetKeyEvent(Keys key)
		{
			int index = Array.IndexOf(KeyTable, key);
			if (index < 0)
				return null;
			return keyEvents[index];
		}

		#region IEvent Members

		public bool hasHandler()
		{
			for (int i = 0; i < KeyCount; ++i)
			{
				if (HasHandler(i))
					return true;
			}
			return emKeyPress.hasHandler();
		}

		public clsEPEvent getBaseEvent()
		{
			return emKeyPress;
		}

		#endregion
	}
}
