// Stand-in for the host's SDK (namespace EPControl): properties, their descriptions, the values
// that method parameters hold, and the serializer of a component's properties.
namespace EPControl
{
	using System;
	using System.Collections;
	using System.Runtime.Serialization;

	/// <summary>
	/// One value, or one value per key when multiple valued.
	/// </summary>
	public class clsProperty
	{
		public IProperties Owner;
		bool bMultipleValued;
		object oValue;
		Hashtable values = new Hashtable();

		public clsProperty(object value) : this(false, value)
		{
		}

		public clsProperty(bool multipleValued, object value)
		{
			bMultipleValued = multipleValued;
			oValue = value;
		}

		public bool IsMultipleValued()
		{
			return bMultipleValued;
		}

		/// <summary>
		/// Returns whether the stored value changed.
		/// </summary>
		public bool setProperty(object value)
		{
			bool bChanged = !Equals(oValue, value);
			oValue = value;
			return bChanged;
		}

		public bool setProperty(object key, object value)
		{
			bool bChanged = !Equals(values[key], value);
			values[key] = value;
			return bChanged;
		}

		public object getValue()
		{
			return oValue;
		}

		/// <summary>
		/// The host may hold an expression as a value; this stand-in holds plain values only.
		/// </summary>
		public object getCoreValue()
		{
			return oValue;
		}

		public object getCoreValue(object key)
		{
			return bMultipleValued ? values[key] : oValue;
		}

		public static void AssignOwner(IProperties owner)
		{
			for (int i = 0; i < owner.Count; ++i)
				owner.GetDescObject(i).objProperty.Owner = owner;
		}

		public static bool ToBool(object value)
		{
			return Convert.ToBoolean(value);
		}
	}

	/// <summary>
	/// A value that names a property of a performer.
	/// </summary>
	public class clsPropPerformerProp : clsProperty
	{
		public clsPropPerformerProp(clsPerformerProp value) : base(value)
		{
		}
	}

	public class clsPerformerProp
	{
		public int PropertyID;
		/// <summary>
		/// The key of a multiple valued property.
		/// </summary>
		public object AdditionalID;
	}

	public class clsPerformer
	{
		public int ControlID;
		public int PageID;
	}

	public class clsEventID
	{
		public int EventID;
		public clsPerformer EventOwner;
	}

	public class clsPerformerActions
	{
		public bool bIsTask;
		public int ActionID;
	}

	public class clsPropertyDesc
	{
		public int nID;
		public clsProperty objProperty;
		public IPerformer Owner;
		public bool bRuntimeReadOnly = false;
		public bool bAllowInPlaceEdit = true;
		public int nAttributes = 0;

		public clsPropertyDesc() : this(0, false, null)
		{
		}

		public clsPropertyDesc(int id, bool bMultipleValued, object defaultValue)
		{
			nID = id;
			objProperty = new clsProperty(bMultipleValued, defaultValue);
		}

		public void SetOwner(IPerformer owner)
		{
			Owner = owner;
		}
	}

	public class clsPropBoolDesc : clsPropertyDesc
	{
		public clsPropBoolDesc(int id, bool bMultipleValued, bool defaultValue) : base(id, bMultipleValued, defaultValue)
		{
		}
	}

	public class clsPropPerformerPropDesc : clsPropertyDesc
	{
		/// <summary>
		/// Only the owner's own properties may be chosen.
		/// </summary>
		public bool bRestrictToOwner = false;
	}

	public class clsPropEventDesc : clsPropertyDesc
	{
		public bool bWritableEvent = true;

		public clsPropEventDesc(int id, bool bMultipleValued, clsEventID defaultValue) : base(id, bMultipleValued, defaultValue)
		{
		}
	}

	public class clsPropActionsDesc : clsPropertyDesc
	{
		public clsPropActionsDesc(int id, bool bMultipleValued, clsPerformerActions defaultValue) : base(id, bMultipleValued, defaultValue)
		{
		}
	}

	/// <summary>
	/// Saves a performer's version and property values and loads the values back. Loading
	/// stores them without OnPropertyChange; the performer re-applies them in OnDeserialize.
	/// </summary>
	public class clsPerformerSerializer
	{
		IPerformer objPerformer;

		public clsPerformerSerializer(IPerformer performer)
		{
			objPerformer = performer;
		}

		public void Save(SerializationInfo info, StreamingContext context)
		{
			IProperties props = (IProperties)objPerformer;
			info.AddValue("Version", objPerformer.Version);
			for (int i = 0; i < props.Count; ++i)
				info.AddValue("P" + i, props.GetDescObject(i).objProperty.getValue());
		}

		public void Load(SerializationInfo info, StreamingContext context)
		{
			IProperties props = (IProperties)objPerformer;
			for (int i = 0; i < props.Count; ++i)
				props.GetDescObject(i).objProperty.setProperty(info.GetValue("P" + i, typeof(object)));
		}
	}
}
