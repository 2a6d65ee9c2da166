// Example host: does the host's part for FunctionKeys, through the stand-ins in stubs/. It attaches
// tasks to F5 and to the user key A, runs the component, presses the keys named on standard input,
// then saves, loads and closes the component.
namespace EPFunKey.Example
{
	using System;
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;
	using EPControl;

	class Program
	{
		/// <summary>
		/// The F5 event's ID, as the designer lists it.
		/// </summary>
		const int IDE_F5 = 103;

		static clsAction SetProp(FunctionKeys owner, int propID, object value)
		{
			return new clsAction(owner.getMethod(0), new clsPropPerformerProp(new clsPerformerProp { PropertyID = propID }), new clsProperty(value));
		}

		static void Assign(FunctionKeys owner, int eventID, int taskID)
		{
			clsAction assign = new clsAction(owner.getMethod(1), new clsProperty(new clsEventID { EventID = eventID }), new clsProperty(new clsPerformerActions { bIsTask = true, ActionID = taskID }));
			owner.DO(assign, null, new EPSTDEventArgs());
		}

		static void Print(string what, FunctionKeys keys)
		{
			Console.WriteLine("{0}; Name = {1}, Enabled = {2}", what, keys.InstanceName, keys.getProperty(1, null));
		}

		[STAThread]
		static void Main()
		{
			// Design mode: the user names the component and attaches the saved tasks 0 and 1.
			FunctionKeys keys = new FunctionKeys();
			keys.InstanceName = "FunctionKeys1";
			clsTask[] savedTasks = { new clsTask(SetProp(keys, 0, "F5 was pressed")), new clsTask(SetProp(keys, 1, false)) };
			clsAppGlobals.OnLoadEventHandler = (bIsAction, id) => savedTasks[id];
			Assign(keys, IDE_F5, 0);
			KeyEvents userKeys = (KeyEvents)keys.getEventByIndex(FunctionKeys.FKeyCount);
			Assign(keys, userKeys.BaseEventID + (int)Keys.A, 1);
			Console.WriteLine("F5 sets Name; A sets Enabled to False, after which no key runs its task.");

			clsAppGlobals.RunMode = true;
			keys.OnModeChange(true);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string name = line.Trim();
				Keys key;
				// The name must be a key's own name, not a number.
				if (!Enum.TryParse(name, true, out key) || !string.Equals(key.ToString(), name, StringComparison.OrdinalIgnoreCase))
				{
					Console.WriteLine("{0}: not a key name", name);
					continue;
				}
				bool held = NativeWIN32.PressKey(key);
				Print(key + (held ? ": held by the component" : ": held by no window"), keys);
			}

			clsAppGlobals.RunMode = false;
			keys.OnModeChange(false);
			MemoryStream design = new MemoryStream();
			new BinaryFormatter().Serialize(design, keys);
			design.Position = 0;
			FunctionKeys loaded = (FunctionKeys)new BinaryFormatter().Deserialize(design);
			loaded.OnDeserialize();
			Print("Saved and loaded", loaded);
			loaded.OnClosing();
			keys.OnClosing();
		}
	}
}
