using System;
using System.Windows.Forms;
using System.ComponentModel;

/** @file
  Makes a nice window with a log of messages received during program execution, which may contain warnings about illegal opcodes or accesses to IO registers.
*/

namespace SharpBoy
{
	public struct MessagesStruct
	{
		public System.DateTime Timestamp;
		public string Text;
		public System.Drawing.Color ForeColor;
	}

	/// <summary>
	/// Lists Program.Messages, each item prefixed with its HH:mm:ss time.
	/// </summary>
	public class MessageLog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Form _instanceref;
	
		private System.ComponentModel.IContainer components;
		private ExtListBox extListBox1;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSaveLog;

		public System.Windows.Forms.Form InstanceRef
		{
			get{return(_instanceref);}
			set{_instanceref=value;}
		}

		public MessageLog()
		{
			InitializeComponent();
			// Added after the InitializeComponent call 
			using (var G = extListBox1.CreateGraphics())
				extListBox1.ItemHeight = (int)G.MeasureString("X", extListBox1.Font).Height;
			RefreshMessageLog();
		}

		public void RefreshMessageLog()
		{
			// With no messages, the existing list is left as it is.
			if (Program.Messages.Count > 0) // Only execute if there are messages to be shown
			{
				extListBox1.Items.Clear(); // Avoid duplicated messages
				for (int x = 0; x < Program.Messages.Count; x++) // Pass through all messagges
				{
					MessageLogAdd(x); // Add messagge
				}
				// Selecting the last item scrolls it into view; clearing the selection afterwards
				// leaves nothing highlighted.
				extListBox1.SelectedIndex = extListBox1.Items.Count - 1; // Select last item
				extListBox1.SelectedIndex = -1; // Deselect last item (scroll to bottom)
			}
		}

		/// <summary>
		/// Number is an index into Program.Messages and also becomes the item ID. Selecting it
		/// assumes the new item's list position equals Number.
		/// </summary>
		public void MessageLogAdd(int Number)
		{
			if (Program.Messages.Count > 0) // Only execute if there are messages to be shown
			{
				this.extListBox1.Items.Add(new ExtListBoxItem((Number), "(" + Program.Messages[Number].Timestamp.ToString("HH:mm:ss") + ") " + Program.Messages[Number].Text, Program.Messages[Number].ForeColor)); // Add the item to the List
			}
			extListBox1.SelectedIndex = Number; // Select added item
			extListBox1.SelectedIndex = -1; // Deselect last item (scroll to bottom)
		}

		private void btnSaveLog_Click(object sender, EventArgs e)
		{
			// The saved log file will have have complete data regarding the messages, since at the form part all messages are "cropped" into one line, based on the width of the log form
			string TxtPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "messages.txt";
			// The file is in the application folder, and CreateText overwrites any earlier log.
			System.IO.FileInfo fi1 = new System.IO.FileInfo(TxtPath); // Create file to save log messages
			System.IO.StreamWriter sw = fi1.CreateText();             // Create file stream
			foreach (MessagesStruct Message in Program.Messages)      // Pass through all entries of the messages structure
			{
				sw.WriteLine("(" + Message.Timestamp.ToString("HH:mm:ss") + ") " + Message.Text); // Write each message entry to file in format (HH:MM:SS) messagetext
			}

			sw.Close(); // Close file stream
			// The writer is closed first so the program that opens the file sees all lines.
			try
			{
				System.Diagnostics.Process.Start(TxtPath); // Open the file with its associated program
			}
			catch (Win32Exception) // No program is associated with the file: it stays saved
			{
				Program.AddMessage("Log saved to " + TxtPath + ".");
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			// Hiding keeps the form and its list so they can be shown again.
			this.Hide();
		}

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
	
		private void InitializeComponent()
		{
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSaveLog = new System.Windows.Forms.Button();
            this.extListBox1 = new SharpBoy.ExtListBox();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(524, 282);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSaveLog
            // 
            this.btnSaveLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveLog.Location = new System.Drawing.Point(12, 282);
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.Size = new System.Drawing.Size(75, 23);
            this.btnSaveLog.TabIndex = 1;
            this.btnSaveLog.Text = "&Save Log...";
            this.btnSaveLog.UseVisualStyleBackColor = true;
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            // 
            // extListBox1
            // 
            this.extListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.extListBox1.FormattingEnabled = true;
            this.extListBox1.Location = new System.Drawing.Point(12, 12);
            this.extListBox1.Name = "extListBox1";
            this.extListBox1.Size = new System.Drawing.Size(587, 264);
            this.extListBox1.TabIndex = 0;
            // 
            // MessageLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 317);
            this.Controls.Add(this.btnSaveLog);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.extListBox1);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(619, 344);
            this.Name = "MessageLog";
            this.Text = "Message Log";
            this.ResumeLayout(false);

		}
	}
}
