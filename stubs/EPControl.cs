// Stand-in for the host's SDK (namespace EPControl): the host's globals, text table, events,
// tasks, actions and methods, with only the members that EPFunKey calls and what they need to run.
namespace EPControl
{
	using System;

	/// <summary>
	/// Gives the task saved under an ID; with bIsAction, the single action of that ID as a task.
	/// </summary>
	public delegate clsTask LoadEventHandler(bool bIsAction, int id);

	public class clsAppGlobals
	{
		/// <summary>
		/// True while the user's application runs, false in the designer.
		/// </summary>
		public static bool RunMode = false;
		public static clsUIText objUIText = new clsUIText();
		/// <summary>
		/// Set by the host.
		/// </summary>
		public static LoadEventHandler OnLoadEventHandler = null;

		public static void NotifyException(object sender, Exception e)
		{
			Console.Error.WriteLine(sender + ": " + e.Message);
		}
	}

	/// <summary>
	/// The host's text table. This stand-in has no translations: each entry is its group's default.
	/// </summary>
	public class clsUIText
	{
		public virtual string GetText(IUIText group, ushort index)
		{
			return group.GetDefault(index);
		}
	}

	public class clsUIMessages : IUIText
	{
		public readonly ushort CatID;
		public readonly string TypeName;
		public readonly int BaseID;
		public readonly string GroupName;
		string[] sDefaults;

		public clsUIMessages(ushort count, ushort catID, string typeName, int baseID, string groupName)
		{
			sDefaults = new string[count];
			CatID = catID;
			TypeName = typeName;
			BaseID = baseID;
			GroupName = groupName;
		}

		public void SetDefault(ushort index, string text)
		{
			sDefaults[index] = text;
		}

		public string GetDefault(ushort index)
		{
			return sDefaults[index];
		}
	}

	public class ep
	{
		/// <summary>
		/// The host's component categories.
		/// </summary>
		public static IUIText objCtrlTypes;

		static ep()
		{
			string[] names = { "Basic", "Container", "Menu", "Data", "Database", "Dialog", "Multimedia", "Internet", "System" };
			clsUIMessages types = new clsUIMessages((ushort)names.Length, 0, "ep", 0, "Control types");
			for (ushort i = 0; i < names.Length; ++i)
				types.SetDefault(i, names[i]);
			objCtrlTypes = types;
		}
	}

	public class EPSTDEventArgs : EventArgs
	{
	}

	public class clsEPEvent : IEvent
	{
		public readonly int EventID;
		clsTask objTask = null;

		public clsEPEvent(int eventID)
		{
			EventID = eventID;
		}

		public bool hasHandler()
		{
			return objTask != null;
		}

		public void setTask(clsTask task)
		{
			objTask = task;
		}

		public clsEPEvent getBaseEvent()
		{
			return this;
		}

		public void FireEvent(object sender, EPSTDEventArgs e)
		{
			if (objTask != null)
				objTask.Run(sender, e);
		}

		public void epHandler(object sender, EventArgs e)
		{
			FireEvent(sender, new EPSTDEventArgs());
		}
	}

	/// <summary>
	/// A list of actions that the user attached to an event.
	/// </summary>
	public class clsTask
	{
		clsAction[] actions;

		public clsTask(params clsAction[] actions)
		{
			this.actions = actions;
		}

		public void Run(object sender, EPSTDEventArgs e)
		{
			foreach (clsAction act in actions)
				act.performer.DO(act, sender, e);
		}
	}

	/// <summary>
	/// A call of a method on the performer that owned the method when the action was made.
	/// </summary>
	public class clsAction
	{
		public IPerformer performer;
		public int nMethodID;
		public clsProperty[] methodParams;

		public clsAction(clsMethod method, params clsProperty[] methodParams)
		{
			performer = method.owner;
			nMethodID = method.MethodID;
			this.methodParams = methodParams;
		}
	}

	public class clsMethod
	{
		public IPerformer owner;
		public readonly int MethodID;
		public string MethodName;
		public string MethodDesc;
		public readonly string[] ParamNames;
		public readonly string[] ParamDescs;
		clsPropertyDesc[] paramTypes;

		public clsMethod(string name, string desc, int id, int paramCount)
		{
			SetDescription(name, desc);
			MethodID = id;
			ParamNames = new string[paramCount];
			ParamDescs = new string[paramCount];
			paramTypes = new clsPropertyDesc[paramCount];
		}

		public int ParamCount
		{
			get { return paramTypes.Length; }
		}

		public void SetDescription(string name, string desc)
		{
			MethodName = name;
			MethodDesc = desc;
		}

		public void setParamDesc(int index, string name, string desc)
		{
			ParamNames[index] = name;
			ParamDescs[index] = desc;
		}

		public void setParameterType(int index, clsPropertyDesc pd)
		{
			paramTypes[index] = pd;
		}

		public clsPropertyDesc getParameterType(int index)
		{
			return paramTypes[index];
		}
	}

	/// <summary>
	/// The "Set property" method: parameter 0 names the property, parameter 1 holds the value.
	/// </summary>
	public class clsMethodSetProp : clsMethod
	{
		public clsMethodSetProp(string name, string desc, int id, int paramCount) : base(name, desc, id, paramCount)
		{
		}
	}
}
