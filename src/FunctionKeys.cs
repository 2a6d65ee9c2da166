/*
 * Exposes F1, F3 to F11 and a set of user-chosen keys as events of a performer object, fired
 * through hotkeys registered against a hidden FRMRES window. The static constructor fills shared
 * name, description and method tables and builds localisable UI text from them. Each instance's
 * Init creates the window handle, shares its EPevents array with the form and builds the property
 * descriptors and events. Hotkeys are registered only in run mode and only for events that have
 * handlers, using ids 0 to 9 for function keys and FKeyCount plus the slot for user keys. They are
 * released on returning to design mode or on closing.
 */
namespace EPFunKey
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using EPControl;
	using System.Runtime.Serialization;

	[Serializable]
	public class FunctionKeys : IPerformer, Iepid, IProperties, ISerializable, IUIResource, IForAppOnly
	{
		/// <summary>
		/// Set only after OnDeserialize completes without an exception.
		/// </summary>
		protected bool bLoaded = false;
		/// <summary>
		/// Created with the instance; every hotkey is registered against this form's handle, so
		/// keys are released before the form is closed.
		/// </summary>
		FRMRES objHandler = new FRMRES();
		/// <summary>
		/// One flag per hotkey id: slots 0 to FKeyCount-1 for function keys, then one per KeyEvents
		/// slot; true means the id was registered successfully with Handle.
		/// </summary>
		bool[] bKeyInstalled = null;
		int nParentID = 0;
		System.Drawing.Image instImg = null;
		int nID = 0;

		/// <summary>
		/// Slots 0 to 9 hold the function-key events and slot FKeyCount holds emKeyPress; FRMRES
		/// reads this same array object to dispatch hotkeys.
		/// </summary>
		IEvent[] EPevents = new IEvent[eventCount];

		/// <summary>
		/// Created with IDE_KeyPress, so EventIDtoIndex maps its ID to event index 10.
		/// </summary>
		KeyEvents emKeyPress = new KeyEvents(IDE_KeyPress);

		IEPUIDesigner grpOwner = null ;

		const short VERSION = 2 ;
		/// <summary>
		/// Copied from the hidden form in Init and used for every RegisterHotKey and
		/// UnregisterHotKey call.
		/// </summary>
		IntPtr Handle ;

		//Constants
		const int IDE_F1 = 100;
		/// <summary>
		/// There is no F2 entry, so the consecutive ids 100 to 109 stand for F1 and F3 to F11.
		/// </summary>
		const int IDE_F3 = 101;		
		const int IDE_F4 = 102;		
		const int IDE_F5 = 103;		
		const int IDE_F6 = 104;		
		const int IDE_F7 = 105;		
		const int IDE_F8 = 106;		
		const int IDE_F9 = 107;		
		const int IDE_F10 = 108;
		const int IDE_F11 = 109;
		const int IDE_KeyPress = 110;

		/// <summary>
		/// Number of function-key events; also the offset at which user-key hotkey ids and the
		/// KeyPress event slot begin.
		/// </summary>
		public const int FKeyCount = 10 ;

		bool bDirty = false ;

		// Additional instance property
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];


		// Static
		static string TYPENAME;
		static string sDesc ;

		static System.Drawing.Image DefImg;

		/// <summary>
		/// Ten function keys plus the single KeyPress entry; sizes EPevents and the event name,
		/// description and UI text tables.
		/// </summary>
		static short eventCount = 11 ;
		static string[] EventNames;
		static string[] EventDescs;

		static clsMethod[] objMethods;

		private const int IDM_SetProp   = 0 ;
		private const int IDM_AssignActs = 1 ;
		private const int MethodCount = 2 ;

		const short ID_Name = 0 ;
		const short ID_Enabled = 1;
		const short PropertyCount = 2 ;
		const ushort CatID = 71 ;

		static string[] PROPNames;
		static string[] PROPDescs;

		static clsUIMessages objUIType;

		static clsUIMessages objUIProperty ;
		static clsUIMessages objUIPropertyDesc ;
		static clsUIMessages objUIEvent ;
		static clsUIMessages objUIEventDesc ;
		static clsUIMessages objUIMethod ;
		static clsUIMessages objUIMethodDesc ;

		/// <summary>
		/// Order matters: InitUIRes reads PROPNames, EventNames and objMethods, so the arrays are
		/// allocated and both init methods run before it.
		/// </summary>
		static FunctionKeys()
		{
			TYPENAME = "FunctionKeys";
			sDesc = "Exposes F1, F3 to F11 and user-chosen keyboard keys as events.";
			// Reuses the picture resource of FRMRES so that ImageIcon has a fallback when no
			// instance image is set.
			DefImg = (System.Drawing.Image)(new System.Resources.ResourceManager(typeof(FRMRES)).GetObject("picKeys.Image"));

			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new clsMethod[MethodCount];
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];

			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		public FunctionKeys()
		{
			Init();
		}
		/// <summary>
		/// Maps a function-key index to its label, skipping F2: 0 gives F1, otherwise the label is
		/// Index+2, so 1 gives F3 and 9 gives F11.
		/// </summary>
		string KeyNameByIndex(int Index)
		{
			if (Index == 0)
				return "F1";
			else
			{
				Index += 2;
				return "F" + Index.ToString();
			}
		}
		private void Init()
		{
			// Showing and then hiding the form makes its window exist before Handle is read,
			// without leaving it on screen.
			objHandler.Show();
			objHandler.Hide();
			objHandler.keyOwner = this;
			// Hands over the array reference, so later SetEventObject replacements are also seen
			// by the form's WndProc.
			objHandler.EPevents = EPevents;
			Handle = objHandler.Handle;

			this.initPropertyTypes();
			this.initEvents();
		}
		static void initMethodEventNames()
		{
			EventNames[0] = "F1";
			EventDescs[0] = "Occurs when the user presses F1 key.";
			EventNames[1] = "F3";
			EventDescs[1] = "Occurs when the user presses F3 key.";
			EventNames[2] = "F4";
			EventDescs[2] = "Occurs when the user presses F4 key.";
			EventNames[3] = "F5";
			EventDescs[3] = "Occurs when the user presses F5 key.";
			EventNames[4] = "F6";
			EventDescs[4] = "Occurs when the user presses F6 key.";
			EventNames[5] = "F7";
			EventDescs[5] = "Occurs when the user presses F7 key.";
			EventNames[6] = "F8";
			EventDescs[6] = "Occurs when the user presses F8 key.";
			EventNames[7] = "F9";
			EventDescs[7] = "Occurs when the user presses F9 key.";
			EventNames[8] = "F10";
			EventDescs[8] = "Occurs when the user presses F10 key.";
			EventNames[9] = "F11";
			EventDescs[9] = "Occurs when the user presses F11 key.";
			EventNames[FKeyCount] = "KeyPress";
			EventDescs[FKeyCount] = "Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";

			// Set property takes a property restricted to this performer plus a value whose editor
			// is a plain clsPropertyDesc.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp , PropertyCount);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc pd = new clsPropPerformerPropDesc();
			pd.bRestrictToOwner = true;
			pd.nAttributes = 2;
			pd.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, pd );
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc() )  ;

			// AssignActions takes an event of this performer and an action list; DO resolves both
			// when the action runs.
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID eventParam = new clsEventID() ;
			clsPerformer p = new clsPerformer();
			p.ControlID = 0;
			p.PageID =0;

			eventParam.EventID = IDE_F1 ;
			eventParam.EventOwner = p;
			clsPropEventDesc pedesc = new clsPropEventDesc(0, false, eventParam );
			pedesc.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, pedesc);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null ));
	}

		/// <summary>
		/// Example: ID 103 gives index 3 (F5) and 110 gives 10 (KeyPress); any ID outside 100 to
		/// 110 gives -1.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int Index = ID - IDE_F1 ;
			if (Index < 0 || Index >= eventCount)
				 Index = -1 ;
			return Index ;
		}

		private void initEvents()
		{

			// Sized so that user key slot j is tracked at j + FKeyCount, the same number used as
			// its hotkey id.
			this.bKeyInstalled = new bool[FKeyCount + KeyEvents.KeyCount];
			for(int i = 0; i<FKeyCount ; ++i)
			{
				this.bKeyInstalled[i] = false;
				// Event IDs start at IDE_F1, matching EventIDtoIndex.
				EPevents[i] = new clsEPEvent(i + IDE_F1 ) ;

			}
			this.EPevents[FKeyCount] = this.emKeyPress;
			for(int i = FKeyCount; i < this.bKeyInstalled.Length; ++i)
			{
				this.bKeyInstalled[i] = false;
			}
		}
		/// <summary>
		/// No bounds check is made; index must lie within EPevents.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{

			this.EPevents[index] = ev;
		}
		#region IPerformer Members

		public short Version
		{
			get
			{
				return VERSION ;
			}
		}
		public int  ParentID
		{
			get
			{
				return this.nParentID ;
			}
			set
			{
				nParentID = value ;
			}
		}

		public void OnLanguageChange()
		{
		}

		public void setDefault()
		{
			this.propDescs[FunctionKeys.ID_Name].objProperty.setProperty(this.InstanceName);
		}

		/// <summary>
		/// Query for the key events and registers it
		/// </summary>
		private void registerHotkeys()
		{
			// Nothing is registered in design mode; OnModeChange calls this again on entering run
			// mode.
			if (clsAppGlobals.RunMode)
			{
				bool bRes;

				// function key
				for(int i=0; i<FKeyCount; ++i)
				{
					// Keys already registered are skipped, so a repeated call adds only keys whose
					// handlers appeared since the last call.
					if (EPevents[i].hasHandler()  &&  !this.bKeyInstalled[i])
					{
						bRes = true;
						// Hotkey id i equals the event index, which WndProc uses directly to index
						// EPevents.
						switch( i )
						{
							case 0: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F1); break;
							case 1: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F3); break;
							case 2: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F4); break;
							case 3: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F5); break;
							case 4: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F6); break;
							case 5: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F7); break;
							case 6: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F8); break;
							case 7: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F9); break;
							case 8: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F10); break;
							case 9: bRes = NativeWIN32.RegisterHotKey(Handle, i, 0, Keys.F11); break;
						}
						if (!bRes)
						{
							// A failure is reported, not thrown; the flag stays false, so a later
							// call tries the key again.
							clsAppGlobals.NotifyException(this, new Exception("Cannot setup hot key for event " + KeyNameByIndex(i)));
						}
						this.bKeyInstalled[i] = bRes ;
					}
				}

				// user defined key
				for(int j = 0; j < KeyEvents.KeyCount ; ++j)
				{
					if (this.emKeyPress.HasHandler(j) &&  !this.bKeyInstalled[j + FKeyCount])
					{
						// The id is offset by FKeyCount; WndProc subtracts it to recover j.
						bRes = NativeWIN32.RegisterHotKey(Handle, j + FKeyCount, 0, KeyEvents.GetKeyCode(j));
						if (!bRes)
						{
							// Unlike the function-key branch, the Win32 error text is appended to
							// the message.
							string errDesc = NativeWIN32.GetLastWinAPIError() ;
							clsAppGlobals.NotifyException(this, new Exception("Cannot setup hot key for event " + KeyEvents.GetKeyDesc(j) + "\r\n" + errDesc));
						}
						this.bKeyInstalled[j + FKeyCount] = bRes ;
					}
				}
			}
		}
		/// <summary>
		/// Uses the same ids as registerHotkeys. Every installed key is released, even if its
		/// event's handler has since been removed.
		/// </summary>
		void unRegisterHotkeys()
		{
			// function key
			for(int i=0; i<FunctionKeys.FKeyCount; ++i)
			{
				// Clearing the flag lets registerHotkeys install the key again on the next switch
				// to run mode.
				if (bKeyInstalled[i])
				{
					NativeWIN32.UnregisterHotKey(Handle, i);
					bKeyInstalled[i] = false;
				}
			}

			// user defined key
			for(int i = 0; i < KeyEvents.KeyCount ; ++i)
			{
				if (this.bKeyInstalled[i + FKeyCount])
				{
					NativeWIN32.UnregisterHotKey(Handle, i + FKeyCount);
					bKeyInstalled[i + FKeyCount] = false;
				}
			}
			return;
		}

		public void OnDeserialize()
		{
			// Any exception while replaying properties or registering keys is swallowed and leaves
			// bLoaded false.
			try
			{
				bool bReLoad = false;

				// Starts at 1 to skip Name; replaying Enabled copies its loaded value into the
				// form's bEnableHK.
				for(int i=1;i<PropertyCount;++i)
				  this.OnPropertyChange(i, null, ref bReLoad);
				this.registerHotkeys();
				this.bLoaded = true;
			}
			catch{}
		}

		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData( string dataName )
		{
			return null;
		}

		#region IPerformer Members

		/// <summary>
		/// Entering run mode registers hotkeys for events with handlers; leaving it releases every
		/// installed key.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
			if (bRun)
			{
				this.registerHotkeys();
			}
			else
			{
				unRegisterHotkeys();
			}
		}

		/// <summary>
		/// Keys are released while the form still exists, since they are registered against its
		/// handle.
		/// </summary>
		public void OnClosing()
		{
			this.unRegisterHotkeys();
			this.objHandler.Close();
		}

		public void OnRebindData()
		{
			return;
		}
		#endregion

		#endregion

		#region IPerformer Members

		public IEPUIDesigner GroupOwner
		{
			get
			{
				return this.grpOwner;
			}
			set
			{
				this.grpOwner = value;
			}
		}

		public int getMethodCount()
		{
			return FunctionKeys.MethodCount;
		}

		/// <summary>
		/// objMethods is static, so the owner, parameter owners and localised descriptions are
		/// written onto the shared object on each call before it is returned; an out-of-range index
		/// returns null.
		/// </summary>
		public clsMethod  getMethod(int index)
		{
			if(index>=0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for(int i = 0; i < objMethods[index].ParamCount; ++i)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(
					clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index] ;
			}

			return null;
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct )
		{
			return DialogResult.Retry ;
		}

		public void OnSetMethodParameter(clsMethod Method)
		{

		}

		/// <summary>
		/// Runs an action bound to one of the two methods; any exception is reported through
		/// NotifyException instead of propagating.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{

					case FunctionKeys.IDM_SetProp:
					{
						// Both the parameter and its value must have the expected types, otherwise
						// the action does nothing.
						clsPropPerformerProp PP = objAction.methodParams[0] as clsPropPerformerProp ;
						clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if (pp != null && PP != null)
						{
							// store value
							this.setProperty(pp.PropertyID, pp.AdditionalID, objAction.methodParams[1].getCoreValue( pp.AdditionalID ));
						}
					}
						break ;
					case IDM_AssignActs:
					{
						clsEventID eid = objAction.methodParams[0].getCoreValue ()as clsEventID ;
						if (eid != null)
						{
							clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions ;
							if (acts != null)
							{

								// Find Event
								IEvent ev = this.getEventByID(eid.EventID);
								if (ev != null)
								{
									// Without a load handler no task can be built, and the event
									// is left as it was.
									if (clsAppGlobals.OnLoadEventHandler != null)
									{
										// The handler receives the inverse of bIsTask together
										// with the action id, and the returned task is set on the
										// event's base event.
										clsTask t = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
										ev.getBaseEvent().setTask(t);
									}
								}
							}
						}
					}
						break ;
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}
		#endregion
		#region IPerformer Members

		/// <summary>
		/// Counts the KeyPress entry as one event, whatever number of keys it holds.
		/// </summary>
		public int getEventCount()
		{
			return eventCount;
		}

		/// <summary>
		/// Index FKeyCount returns the KeyEvents container from initEvents, unless SetEventObject
		/// replaced it.
		/// </summary>
		public IEvent getEventByIndex( int Index )
		{
			if (Index>=0 && Index < EPevents.Length)
				return EPevents[Index];
			return null;
		}

		/// <summary>
		/// IDs at or above emKeyPress.BaseEventID encode a key code as the offset from that base;
		/// lower IDs go through EventIDtoIndex, so 103 returns the F5 event.
		/// </summary>
		public IEvent getEventByID( int eventID )
		{
			if (eventID >= this.emKeyPress.BaseEventID)
			{
				return this.emKeyPress.GetKeyEvent((Keys)(eventID - this.emKeyPress.BaseEventID));
			}
			else
			{
				int Index = EventIDtoIndex(eventID) ;
				if (Index >=0 && Index < EPevents.Length)
					return EPevents[Index];
			}
			return null ;
		}

		/// <summary>
		/// Same split as getEventByID; function-key names come from the localisable objUIEvent
		/// table, and an unknown ID gives an empty string.
		/// </summary>
		public string getEventNameByID( int eventID )
		{
			if (eventID >= this.emKeyPress.BaseEventID)
			{
				return KeyEvents.GetKeyNameByKeyCode(eventID - this.emKeyPress.BaseEventID);
			}
			else
			{
				int Index = EventIDtoIndex(eventID) ;

				if (Index >=0 && Index < FunctionKeys.EventNames.Length)
					return clsAppGlobals.objUIText.GetText(FunctionKeys.objUIEvent, (ushort)Index);
			}
			return "";
		}

		/// <summary>
		/// Same split as getEventNameByID, returning descriptions from objUIEventDesc.
		/// </summary>
		public string getEventDescByID( int eventID )
		{
			if (eventID >= this.emKeyPress.BaseEventID)
			{
				return KeyEvents.GetKeyDescriptionByKeyCode(eventID - this.emKeyPress.BaseEventID);
			}
			else
			{
				int Index = EventIDtoIndex(eventID) ;
				if (Index >=0 && Index < FunctionKeys.EventDescs.Length)
					return clsAppGlobals.objUIText.GetText(FunctionKeys.objUIEventDesc, (ushort)Index);
			}
			return "";
		}

		#endregion

		#region IPerformer Members

		public string DistributionFiles()
		{
			return "";
		}

		#endregion

		#region IPerformerCharacter Members

		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			set
			{
				TYPENAME = value;
			}
		}

		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 8);
			}
		}

		public string StaticParentCategory
		{
			get
			{
				return "" ;
			}
		}
		public string StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		/// <summary>
		/// Falls back to the shared DefImg when no image was set on this instance.
		/// </summary>
		public System.Drawing.Image ImageIcon
		{
			get
			{
				if (this.instImg != null)
					return this.instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		#endregion
		#region Iepid Members

		/// <summary>
		/// A null stored value is returned as an empty string.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object oValue = this.propDescs[FunctionKeys.ID_Name].objProperty.getCoreValue() ;
				if (oValue==null)
					return "" ;
				else
					return oValue.ToString();
			}
			set
			{
				propDescs[FunctionKeys.ID_Name].objProperty.setProperty(value);
				// Has an effect only in design mode; see Changed.
				this.Changed = true;
			}
		}


		/// <summary>
		/// returns the id of this performer
		/// </summary>
		public int ID
		{
			get
			{
				return nID ;
			}
			set
			{
				nID = value;
			}
		}
		#endregion

		// Init property desc
		static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";

			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether all function key event will be fired.";
		}
		/// <summary>
		/// Name is marked read-only at run time; Enabled uses a boolean descriptor whose value
		/// OnPropertyChange reads through clsProperty.ToBool.
		/// </summary>
		private void initPropertyTypes()
		{
			this.propDescs[FunctionKeys.ID_Name] = new clsPropertyDesc(FunctionKeys.ID_Name, false,"");
			propDescs[FunctionKeys.ID_Name].bRuntimeReadOnly = true;
			propDescs[FunctionKeys.ID_Name].nAttributes = 1;
			this.propDescs[FunctionKeys.ID_Enabled] = new clsPropBoolDesc(FunctionKeys.ID_Enabled, false, true);

			clsProperty.AssignOwner(this);
		}

		#region IProperties Members

		public int Count
		{
			get
			{
				return FunctionKeys.PropertyCount;
			}
		}

		public string GetPropertyName(int index)
		{
			if(index>=0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(FunctionKeys.objUIProperty, (ushort)index);
			else
				return "";

		}

		public string GetPropertyDesc(int index)
		{
			if(index>=0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(FunctionKeys.objUIPropertyDesc, (ushort)index);
			else
				return "";
		}

		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc pdInfo = null;
				if(index>=0 && index < propDescs.Length)
					pdInfo = propDescs[index];
				return pdInfo;
			}
		}

		public clsPropertyDesc GetDescObject(int index)
		{
			if(this.propDescs != null  &&  index>=0 && index < this.propDescs.Length)
				return this.propDescs[index];
			return null;
		}

		/// <summary>
		/// Only Enabled has a side effect: it switches the form's hotkey dispatch on or off without
		/// registering or releasing keys. Every valid index marks the object changed, and
		/// exceptions are swallowed.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index>= 0 && index < PropertyCount)
			{
				try
				{
					switch(index)
					{
						case ID_Enabled:
							this.objHandler.bEnableHK = clsProperty.ToBool(this.propDescs[ID_Enabled].objProperty.getCoreValue());
							break;

					}
					Changed = true;
				}
				catch{}
			}
		}

		public bool Changed
		{
			get
			{
				return bDirty ;
			}
			// Writes are ignored in run mode, so changes made while running never mark the object
			// dirty.
			set
			{
				if(!clsAppGlobals.RunMode)
					bDirty = value;
			}
		}

		/// <summary>
		/// Multi-valued properties are set per key. OnPropertyChange runs only when the property
		/// reports a change, and out-of-range indexes are ignored.
		/// </summary>
		public void setProperty(int index, object key, object oValue )
		{
			if(index>=0 && index < propDescs.Length)
			{
				bool bChanged = false;
				if (propDescs[index].objProperty.IsMultipleValued())
				{
					bChanged = propDescs[index].objProperty.setProperty( key, oValue );
				}
				else
				{
					bChanged = propDescs[index].objProperty.setProperty( oValue );
				}
				if (bChanged)
				{
					bool bRe = false ;
					// general handling
					this.OnPropertyChange(index,oValue, ref bRe );
				}
			}
			return;
		}
		/// <summary>
		/// Out-of-range indexes get a null descriptor from the indexer and so return null.
		/// </summary>
		public object getProperty(int index, object key )
		{
			clsPropertyDesc pd = this[index];
			if (pd != null)
			{
				if (pd.objProperty.IsMultipleValued())
					return pd.objProperty.getCoreValue(key);
				else
					return pd.objProperty.getCoreValue();
			}
			return null;
		}
		#endregion

		#region ISerializable Members

		/// <summary>
		/// Saving here and loading in the protected constructor are both delegated to
		/// clsPerformerSerializer.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer Seri = new clsPerformerSerializer(this);
			Seri.Save(info, context);
		}

		#endregion

		// deserialization constructor
		protected FunctionKeys(SerializationInfo info,StreamingContext context)
		{
			// Init runs first so the hidden form, events and property descriptors exist before the
			// serializer fills them.
			Init();

			clsPerformerSerializer Seri = new clsPerformerSerializer(this);
			Seri.Load(info, context);
		}


		/// <summary>
		/// Each table gets its own entry count, the category CatID, the type name, a distinct
		/// starting number and a title. Defaults come from the English arrays, so this must run
		/// after initPropertyNames and initMethodEventNames.
		/// </summary>
		static void InitUIRes()
		{

			objUIType = new clsUIMessages(
				2,
				FunctionKeys.CatID,
				FunctionKeys.TYPENAME,
				0,
				FunctionKeys.TYPENAME);
			objUIType.SetDefault(0, FunctionKeys.TYPENAME);
			objUIType.SetDefault(1, FunctionKeys.sDesc);

			objUIProperty = new clsUIMessages(
				(ushort)FunctionKeys.PropertyCount,
				FunctionKeys.CatID,
				FunctionKeys.TYPENAME,
				FunctionKeys.IDE_F1,
				"Properties");

			objUIPropertyDesc = new clsUIMessages(
				(ushort)FunctionKeys.PropertyCount,
				FunctionKeys.CatID,
				FunctionKeys.TYPENAME,
				300,
				"Property descriptions");

			for(ushort i =0;i<PropertyCount;++i)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			// event names
			objUIEvent = new clsUIMessages(
				(ushort)FunctionKeys.eventCount,
				FunctionKeys.CatID,
				FunctionKeys.TYPENAME,
				600,
				"Events");
			// event descriptions
			objUIEventDesc = new clsUIMessages(
				(ushort)FunctionKeys.eventCount,
				FunctionKeys.CatID,
				FunctionKeys.TYPENAME,
				800,
				"Event descriptions");

			for(ushort i =0;i<FunctionKeys.eventCount;++i)
			{
				objUIEvent.SetDefault(i, FunctionKeys.EventNames[i]);
				objUIEventDesc.SetDefault(i, FunctionKeys.EventDescs[i]);
			}

			// init methods

			objUIMethod = new clsUIMessages(
				FunctionKeys.MethodCount,
				FunctionKeys.CatID,
				FunctionKeys.TYPENAME,
				1000,
				"Method");
			objUIMethodDesc = new clsUIMessages(
				FunctionKeys.MethodCount,
				FunctionKeys.CatID,
				FunctionKeys.TYPENAME,
				1200,
				"Method descriptions");

			for(ushort i =0;i<FunctionKeys.MethodCount;++i)
			{
				objUIMethod.SetDefault(i, FunctionKeys.objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, FunctionKeys.objMethods[i].MethodDesc);
			}

		}

		#region IUIResource Members
		/// <summary>
		/// Returns the seven static text tables built by InitUIRes; every instance returns the same
		/// objects.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			return new IUIText[]{ 
											 objUIType,
											 objUIProperty,
											 objUIPropertyDesc,
											 objUIEvent,
											 objUIEventDesc,
											 objUIMethod,
											 objUIMethodDesc
										 } ;
		}
		#endregion

		#region IPerformer Members


		public bool SingleInstance
		{
			get
			{
				return true ;
			}
		}
		#endregion

	}
}
