using Xunit;

// The host's globals and the hot-key table are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EPFunKey.Tests
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Reflection;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;
	using EPControl;

	/// <summary>
	/// Drives FunctionKeys as the host does; each test's component is closed afterwards so that
	/// its keys are free for the next.
	/// </summary>
	public class FunctionKeysTests : IDisposable
	{
		/// <summary>
		/// Event IDs as the tests expect them: F1 is 100, then F3 to F11 run from 101 to 109 with
		/// no F2 between them, so F5 is 103, and KeyPress is 110.
		/// </summary>
		const int IDE_F1 = 100, IDE_F3 = 101, IDE_F5 = 103, IDE_F11 = 109, IDE_KeyPress = 110;
		/// <summary>
		/// Kept once so that Dispose can put the host's table back after a test swaps in
		/// clsTaggedTexts.
		/// </summary>
		static readonly clsUIText hostTexts = clsAppGlobals.objUIText;
		/// <summary>
		/// xUnit makes one class instance per test, so each test starts from a new component.
		/// </summary>
		FunctionKeys fk = new FunctionKeys();

		public void Dispose()
		{
			// Null only after Closing_ReleasesKeysAndClosesTheForm, which has already closed the
			// component itself.
			if (fk != null)
				fk.OnClosing();
			// These globals are static, so without this reset a test's run mode, load handler or
			// text table would carry into the next test.
			clsAppGlobals.RunMode = false;
			clsAppGlobals.OnLoadEventHandler = null;
			clsAppGlobals.objUIText = hostTexts;
		}

		/// <summary>
		/// Parameter 0 names the property by ID and parameter 1 holds the value; the tests use
		/// property 0 for the name and property 1 for Enabled.
		/// </summary>
		static clsAction SetProp(FunctionKeys owner, int propID, object value)
		{
			return new clsAction(owner.getMethod(0), new clsPropPerformerProp(new clsPerformerProp { PropertyID = propID }), new clsProperty(value));
		}

		/// <summary>
		/// The designer's way: a task that sets the component's Name.
		/// </summary>
		static void Attach(FunctionKeys owner, int eventID, string name)
		{
			// Skips AssignActions and the load handler and sets the task straight on the base
			// clsEPEvent; for a user key that is the key's own event.
			owner.getEventByID(eventID).getBaseEvent().setTask(new clsTask(SetProp(owner, 0, name)));
		}

		int KeyID(Keys key)
		{
			// A user key's event ID is BaseEventID plus its key code, and the KeyEvents object
			// sits at index FKeyCount, just after the function keys.
			return ((KeyEvents)fk.getEventByIndex(FunctionKeys.FKeyCount)).BaseEventID + (int)key;
		}

		static string ErrorsOf(Action act)
		{
			TextWriter host = Console.Error;
			StringWriter errors = new StringWriter();
			Console.SetError(errors);
			try
			{
				act();
			}
			finally
			{
				Console.SetError(host);
			}
			return errors.ToString();
		}

		[Fact]
		public void ToolboxEntry()
		{
			Assert.Equal("FunctionKeys", fk.StaticTypeName);
			Assert.Equal("Exposes F1, F3 to F11 and user-chosen keyboard keys as events.", fk.StaticDescription);
			Assert.Equal("System", fk.StaticCategory);
			Assert.True(fk.SingleInstance);
			Assert.NotNull(fk.ImageIcon);
			// A set image must be the one read back, replacing the default icon.
			Image own = new Bitmap(1, 1);
			fk.ImageIcon = own;
			Assert.Same(own, fk.ImageIcon);
		}

		[Fact]
		public void Properties_StoredReadBackAndChangedInDesignModeOnly()
		{
			Assert.Equal(2, fk.Count);
			Assert.Equal("Name", fk.GetPropertyName(0));
			Assert.Equal("Indicates whether all function key event will be fired.", fk.GetPropertyDesc(1));
			// Index 2 is past the two properties: the name is empty and the description object is
			// null, with no exception.
			Assert.Equal("", fk.GetPropertyName(2));
			Assert.Same(fk.GetDescObject(1), fk[1]);
			Assert.Null(fk[2]);

			fk.InstanceName = "keys";
			// setDefault must keep the name already given, and it marks the design as changed.
			fk.setDefault();
			Assert.Equal("keys", fk.getProperty(0, null));
			Assert.True(fk.Changed);

			// Enabled is true already: no change, so OnPropertyChange does not mark the design.
			fk.Changed = false;
			fk.setProperty(1, null, true);
			Assert.False(fk.Changed);
			fk.setProperty(1, null, false);
			Assert.Equal(false, fk.getProperty(1, null));
			Assert.True(fk.Changed);

			fk.Changed = false;
			// In run mode, setting Changed to true is expected to read back false.
			clsAppGlobals.RunMode = true;
			fk.setProperty(1, null, true);
			fk.Changed = true;
			Assert.False(fk.Changed);
		}

		[Fact]
		public void EventCatalogue()
		{
			// Eleven events: F1, F3 to F11, and KeyPress last.
			Assert.Equal(11, fk.getEventCount());
			Assert.Equal("F1", fk.getEventNameByID(IDE_F1));
			Assert.Equal("F3", fk.getEventNameByID(IDE_F3));
			Assert.Equal("F11", fk.getEventNameByID(IDE_F11));
			Assert.Equal("KeyPress", fk.getEventNameByID(IDE_KeyPress));
			Assert.Equal("Occurs when the user presses F5 key.", fk.getEventDescByID(IDE_F5));
			// F5 is index 3 because F2 is skipped: F1 is 0, F3 is 1, F4 is 2.
			Assert.Same(fk.getEventByIndex(3), fk.getEventByID(IDE_F5));

			KeyEvents keys = (KeyEvents)fk.getEventByIndex(FunctionKeys.FKeyCount);
			Assert.True(keys.BaseEventID > IDE_KeyPress);
			Assert.Same(keys[0], fk.getEventByID(KeyID(Keys.A)));
			Assert.Equal("A", fk.getEventNameByID(KeyID(Keys.A)));
			Assert.Equal("Occurs when the user presses Page Up key.", fk.getEventDescByID(KeyID(Keys.PageUp)));

			// Out of range, and F5, which has an event of its own, among the user keys.
			Assert.Null(fk.getEventByIndex(11));
			Assert.Null(fk.getEventByID(IDE_F1 - 1));
			Assert.Equal("", fk.getEventNameByID(IDE_F1 - 1));
			Assert.Equal("", fk.getEventDescByID(IDE_F1 - 1));
			// F5 is not in the user key table, so BaseEventID plus F5's code names no event.
			Assert.Null(fk.getEventByID(KeyID(Keys.F5)));
			Assert.Equal("", fk.getEventNameByID(KeyID(Keys.F5)));
		}

		[Fact]
		public void EventIDtoIndex_Bounds()
		{
			// Only IDs 100 to 110 map to indexes, 0 to 10; the IDs just outside that range give
			// -1.
			Assert.Equal(-1, FunctionKeys.EventIDtoIndex(IDE_F1 - 1));
			Assert.Equal(0, FunctionKeys.EventIDtoIndex(IDE_F1));
			Assert.Equal(10, FunctionKeys.EventIDtoIndex(IDE_KeyPress));
			Assert.Equal(-1, FunctionKeys.EventIDtoIndex(IDE_KeyPress + 1));
		}

		[Fact]
		public void FunctionKey_RegisteredOnceInRunModeAndReleasedOnLeaving()
		{
			Attach(fk, IDE_F5, "F5 ran");
			// RunMode is still false, so no key is registered and the press reaches no window.
			fk.OnModeChange(true);
			Assert.False(NativeWIN32.PressKey(Keys.F5));

			clsAppGlobals.RunMode = true;
			Assert.Equal("", ErrorsOf(() => { fk.OnModeChange(true); fk.OnModeChange(true); }));
			// F6 has no task, so no key is expected to be held for it.
			Assert.False(NativeWIN32.PressKey(Keys.F6));
			Assert.True(NativeWIN32.PressKey(Keys.F5));
			Assert.Equal("F5 ran", fk.InstanceName);

			// The task is removed at run time: the key is still released.
			fk.getEventByID(IDE_F5).getBaseEvent().setTask(null);
			fk.OnModeChange(false);
			Assert.False(NativeWIN32.PressKey(Keys.F5));
		}

		[Fact]
		public void Enabled_GatesKeyPresses()
		{
			Attach(fk, IDE_F5, "F5 ran");
			// With Enabled false, the key is still held, but its task must not run, so the name
			// stays empty.
			fk.setProperty(1, null, false);
			clsAppGlobals.RunMode = true;
			fk.OnModeChange(true);
			Assert.True(NativeWIN32.PressKey(Keys.F5));
			Assert.Equal("", fk.InstanceName);

			// Turning Enabled back on takes effect for the next press, with no new call to
			// OnModeChange.
			fk.setProperty(1, null, true);
			NativeWIN32.PressKey(Keys.F5);
			Assert.Equal("F5 ran", fk.InstanceName);
		}

		[Fact]
		public void SetEventObject_ReplacementIsWhatTheKeyFires()
		{
			clsEPEvent replacement = new clsEPEvent(IDE_F5);
			// Index 3 is F5. The key must fire the event object put in its place, which
			// getEventByID now returns.
			fk.SetEventObject(3, replacement);
			Assert.Same(replacement, fk.getEventByID(IDE_F5));

			Attach(fk, IDE_F5, "replacement ran");
			clsAppGlobals.RunMode = true;
			fk.OnModeChange(true);
			NativeWIN32.PressKey(Keys.F5);
			Assert.Equal("replacement ran", fk.InstanceName);
		}

		[Fact]
		public void UserKeys_EachRunsItsOwnTask()
		{
			Attach(fk, KeyID(Keys.A), "A ran");
			Attach(fk, KeyID(Keys.Down), "Down ran");
			clsAppGlobals.RunMode = true;
			fk.OnModeChange(true);

			Assert.True(NativeWIN32.PressKey(Keys.A));
			Assert.Equal("A ran", fk.InstanceName);
			Assert.True(NativeWIN32.PressKey(Keys.Down));
			Assert.Equal("Down ran", fk.InstanceName);
			Assert.False(NativeWIN32.PressKey(Keys.B));
		}

		[Fact]
		public void HeldKey_IsReportedAndTriedAgainLater()
		{
			// No control has this handle, so a press of a key it holds returns false.
			IntPtr other = new IntPtr(4242);
			Attach(fk, IDE_F1, "F1 ran");
			Attach(fk, IDE_F3, "F3 ran");
			Attach(fk, KeyID(Keys.PageUp), "Page Up ran");
			// Holding these three keys elsewhere makes each of the component's registrations fail.
			NativeWIN32.RegisterHotKey(other, 0, 0, Keys.F1);
			NativeWIN32.RegisterHotKey(other, 1, 0, Keys.F3);
			NativeWIN32.RegisterHotKey(other, 2, 0, Keys.PageUp);
			clsAppGlobals.RunMode = true;
			string held = ErrorsOf(() => fk.OnModeChange(true));
			// Released at once, so the next OnModeChange can take the keys.
			for (int id = 0; id < 3; ++id)
				NativeWIN32.UnregisterHotKey(other, id);

			Assert.Contains("Cannot setup hot key for event F1", held);
			Assert.Contains("Cannot setup hot key for event F3", held);
			// The message gives the event's name, a line break, then GetLastWinAPIError's text.
			Assert.Contains("Cannot setup hot key for event Page Up\r\nHot key is already registered.", held);
			Assert.False(NativeWIN32.PressKey(Keys.F3));

			// A later call is expected to register the keys that failed before, with no new error.
			Assert.Equal("", ErrorsOf(() => fk.OnModeChange(true)));
			Assert.True(NativeWIN32.PressKey(Keys.F3));
			Assert.Equal("F3 ran", fk.InstanceName);
			Assert.True(NativeWIN32.PressKey(Keys.PageUp));
			Assert.Equal("Page Up ran", fk.InstanceName);
		}

		[Fact]
		public void Methods_SetPropertyAndAssignActions()
		{
			Assert.Equal(2, fk.getMethodCount());
			Assert.Null(fk.getMethod(2));
			clsMethod assign = fk.getMethod(1);
			Assert.Equal("AssignActions", assign.MethodName);
			Assert.Same(fk, assign.owner);

			// Gives task 7 only when a task, not a single action, is asked for with ID 7.
			clsAppGlobals.OnLoadEventHandler = (bIsAction, id) => !bIsAction && id == 7 ? new clsTask(SetProp(fk, 0, "task 7 ran")) : null;
			// AssignActions must attach a task both to a function key and to a user key.
			foreach (int eventID in new int[] { IDE_F5, KeyID(Keys.D0) })
			{
				clsAction act = new clsAction(assign, new clsProperty(new clsEventID { EventID = eventID }), new clsProperty(new clsPerformerActions { bIsTask = true, ActionID = 7 }));
				fk.DO(act, this, new EPSTDEventArgs());
				Assert.True(fk.getEventByID(eventID).hasHandler());
			}

			clsAppGlobals.RunMode = true;
			fk.DO(SetProp(fk, 1, false), this, new EPSTDEventArgs());
			Assert.Equal(false, fk.getProperty(1, null));
			// Enabled is turned back on first, since presses run no task while it is false.
			fk.DO(SetProp(fk, 1, true), this, new EPSTDEventArgs());
			fk.OnModeChange(true);
			NativeWIN32.PressKey(Keys.D0);
			Assert.Equal("task 7 ran", fk.InstanceName);
			fk.InstanceName = "";
			// F5 got the same task 7, so the press sets the cleared name again.
			NativeWIN32.PressKey(Keys.F5);
			Assert.Equal("task 7 ran", fk.InstanceName);
		}

		[Fact]
		public void DO_ReportsErrorsThroughNotifyException()
		{
			clsAppGlobals.OnLoadEventHandler = (bIsAction, id) => { throw new InvalidOperationException("no task " + id); };
			// bIsTask is left false, so the handler is asked for action 9.
			clsAction act = new clsAction(fk.getMethod(1), new clsProperty(new clsEventID { EventID = IDE_F5 }), new clsProperty(new clsPerformerActions { ActionID = 9 }));
			Assert.Contains("no task 9", ErrorsOf(() => fk.DO(act, this, new EPSTDEventArgs())));
			// The failed load must leave F5 without a task.
			Assert.False(fk.getEventByID(IDE_F5).hasHandler());
		}

		[Fact]
		public void SaveAndLoad_BringsPropertiesBackAndRegistersOnDeserialize()
		{
			fk.InstanceName = "saved";
			fk.setProperty(1, null, false);
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, fk);
			stream.Position = 0;
			FunctionKeys loaded = (FunctionKeys)new BinaryFormatter().Deserialize(stream);
			// The loaded copy is a second component and is closed in finally, or its keys would
			// stay held for later tests.
			try
			{
				Assert.Equal("saved", loaded.InstanceName);
				Assert.Equal(false, loaded.getProperty(1, null));

				Attach(loaded, IDE_F5, "F5 ran");
				clsAppGlobals.RunMode = true;
				// Enabled was saved as false, so the press is held but the task does not run and
				// the name stays "saved".
				loaded.OnDeserialize();
				Assert.True(NativeWIN32.PressKey(Keys.F5));
				Assert.Equal("saved", loaded.InstanceName);
			}
			finally
			{
				loaded.OnClosing();
			}
		}

		[Fact]
		public void Closing_ReleasesKeysAndClosesTheForm()
		{
			Attach(fk, IDE_F5, "F5 ran");
			Attach(fk, KeyID(Keys.A), "A ran");
			clsAppGlobals.RunMode = true;
			fk.OnModeChange(true);
			// A's task is removed after A was registered, so closing must release keys whatever
			// their tasks are by then.
			fk.getEventByID(KeyID(Keys.A)).getBaseEvent().setTask(null);
			fk.OnClosing();
			// objHandler is the Form whose handle holds the keys, read by reflection.
			Form form = (Form)typeof(FunctionKeys).GetField("objHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fk);
			// Null, so Dispose does not close the component a second time.
			fk = null;

			Assert.False(NativeWIN32.PressKey(Keys.F5));
			Assert.False(NativeWIN32.PressKey(Keys.A));
			Assert.True(form.IsDisposed);
			// Another window can take A, whose task was removed before closing.
			Assert.True(NativeWIN32.RegisterHotKey(new IntPtr(4242), 0, 0, Keys.A));
			NativeWIN32.UnregisterHotKey(new IntPtr(4242), 0);
		}

		class clsTaggedTexts : clsUIText
		{
			public override string GetText(IUIText group, ushort index)
			{
				// The prefix shows which texts are read through clsAppGlobals.objUIText.
				return "T:" + base.GetText(group, index);
			}
		}

		[Fact]
		public void Texts_SevenGroupsOfDefaultsReadThroughTheHost()
		{
			IUIText[] groups = fk.GetUITexts();
			// Group 0 holds the type name; groups 1 and 2 hold property names and descriptions, 3
			// and 4 event names and descriptions, and 5 and 6 method names and descriptions. Event
			// index 10 is KeyPress and 9 is F11.
			Assert.Equal(7, groups.Length);
			Assert.Equal("FunctionKeys", groups[0].GetDefault(0));
			Assert.Equal("Enabled", groups[1].GetDefault(1));
			Assert.Equal("The name", groups[2].GetDefault(0));
			Assert.Equal("KeyPress", groups[3].GetDefault(10));
			Assert.Equal("Occurs when the user presses F11 key.", groups[4].GetDefault(9));
			Assert.Equal("AssignActions", groups[5].GetDefault(1));
			Assert.Equal("Change the property of this object", groups[6].GetDefault(0));

			// Dispose puts the host's table back.
			clsAppGlobals.objUIText = new clsTaggedTexts();
			Assert.Equal("T:FunctionKeys", fk.StaticTypeName);
			Assert.Equal("T:System", fk.StaticCategory);
			Assert.Equal("T:Enabled", fk.GetPropertyName(1));
			Assert.Equal("T:The name", fk.GetPropertyDesc(0));
			Assert.Equal("T:F1", fk.getEventNameByID(IDE_F1));
			Assert.Equal("T:Occurs when the user presses F1 key.", fk.getEventDescByID(IDE_F1));
			Assert.Equal("T:Set property", fk.getMethod(0).MethodName);
			Assert.Equal("T:Assign actions to an event.", fk.getMethod(1).MethodDesc);
		}
	}
}
