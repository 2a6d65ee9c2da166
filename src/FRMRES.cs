/*
 * A hidden, borderless form whose window receives WM_HOTKEY messages and turns them into events on
 * its owning FunctionKeys object. The owner sets keyOwner and EPevents before any hotkey is
 * registered against this form's handle. WndProc routes by the hotkey id in WParam: ids below
 * FunctionKeys.FKeyCount fire the matching function-key event, and higher ids fire one key's event
 * from the KeyEvents object stored at slot FKeyCount.
 */
namespace EPFunKey
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using EPControl ;

	public class FRMRES : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picKeys;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// When false, hotkey messages are ignored but still passed to the base window procedure.
		/// </summary>
		public bool bEnableHK = true;
		public IEvent[] EPevents = null;

		public FunctionKeys keyOwner = null;
		public FRMRES()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picKeys = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picKeys
			// 
			this.picKeys.Image = ((System.Drawing.Image)(resources.GetObject("picKeys.Image")));
			this.picKeys.Location = new System.Drawing.Point(109, 68);
			this.picKeys.Name = "picKeys";
			this.picKeys.Size = new System.Drawing.Size(65, 55);
			this.picKeys.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picKeys.TabIndex = 2;
			this.picKeys.TabStop = false;
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(16, 26);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.picKeys});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-FKey";
			this.ResumeLayout(false);

		}
		#endregion
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			switch(m.Msg)
			{
				case 0x0312: // WM_HOTKEY
					if (bEnableHK)
					{
						int Index = m.WParam.ToInt32() ;
						if (Index >= 0)
						{
							if (Index < FunctionKeys.FKeyCount)
							{
								// function key
								((clsEPEvent)this.EPevents[Index]).epHandler(this.keyOwner, new EventArgs());
							}
							else
							{
								KeyEvents kEvents = this.EPevents[FunctionKeys.FKeyCount] as KeyEvents;
								if (kEvents != null)
								{
									// Example: id 13 becomes key slot 3 within KeyEvents.
									Index -= FunctionKeys.FKeyCount;
									if (kEvents.HasHandler(Index))
									{
										kEvents[Index].getBaseEvent().FireEvent(keyOwner, new EPSTDEventArgs());
									}
								}
							}
						}
					}
					break;
			}
			base.WndProc (ref m);
		}

	}
}
