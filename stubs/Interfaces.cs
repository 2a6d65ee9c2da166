// Stand-in for the host's SDK (namespace EPControl): the interfaces that a component implements
// and the host calls. Only the members that EPFunKey implements or calls are here.
namespace EPControl
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A component the host loads: its life cycle, methods, events and toolbox entry.
	/// </summary>
	public interface IPerformer
	{
		short Version { get; }
		int ParentID { get; set; }
		void OnLanguageChange();
		void setDefault();
		void OnDeserialize();
		void setRunData(string dataName, object data);
		object getRunData(string dataName);
		void OnModeChange(bool bRun);
		void OnClosing();
		void OnRebindData();
		IEPUIDesigner GroupOwner { get; set; }
		int getMethodCount();
		clsMethod getMethod(int index);
		DialogResult SetActionParameters(clsMethod Method, clsAction objAct);
		void OnSetMethodParameter(clsMethod Method);
		void DO(clsAction objAction, object sender, EPSTDEventArgs e);
		int getEventCount();
		IEvent getEventByIndex(int Index);
		IEvent getEventByID(int eventID);
		string getEventNameByID(int eventID);
		string getEventDescByID(int eventID);
		string DistributionFiles();
		bool SingleInstance { get; }

		// IPerformerCharacter: the toolbox entry
		string StaticTypeName { get; set; }
		string StaticCategory { get; }
		string StaticParentCategory { get; }
		string StaticDescription { get; set; }
		Image ImageIcon { get; set; }
	}

	public interface Iepid
	{
		string InstanceName { get; set; }
		int ID { get; set; }
	}

	public interface IProperties
	{
		int Count { get; }
		string GetPropertyName(int index);
		string GetPropertyDesc(int index);
		clsPropertyDesc this[int index] { get; }
		clsPropertyDesc GetDescObject(int index);
		void OnPropertyChange(int index, object rawData, ref bool bReload);
		bool Changed { get; set; }
		void setProperty(int index, object key, object oValue);
		object getProperty(int index, object key);
	}

	/// <summary>
	/// A group of texts the host may translate; this stand-in only keeps the defaults.
	/// </summary>
	public interface IUIText
	{
		string GetDefault(ushort index);
	}

	public interface IUIResource
	{
		IUIText[] GetUITexts();
	}

	/// <summary>
	/// Marks a component that is used by applications only, not by the designer itself.
	/// </summary>
	public interface IForAppOnly
	{
	}

	/// <summary>
	/// The designer group a component sits in.
	/// </summary>
	public interface IEPUIDesigner
	{
	}

	public interface IEvent
	{
		bool hasHandler();
		clsEPEvent getBaseEvent();
	}
}
