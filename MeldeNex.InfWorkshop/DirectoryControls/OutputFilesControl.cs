/*
 * Lets the user pick a drive, a folder and a file name, and composes them into one full output
 * path. Choosing a drive moves the folder list to it. A text edit rebuilds the name from the
 * folder path, a backslash and the typed text, adding the default extension when it is required. A
 * drive or folder change does the same rebuild, but only once a name has been typed. After each
 * rebuild, listeners receive the new name's length through OutputFilenameChangedEvent.
 */
using System;
using Microsoft.VisualBasic.Compatibility.VB6;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace MeldeNex.InfWorkshop.DirectoryControls
{
	public class OutputFilesControl : System.Windows.Forms.UserControl
	{
		private Microsoft.VisualBasic.Compatibility.VB6.DriveListBox myOutputDriveListBox;
		private System.Windows.Forms.TextBox myOutputFilenameTextBox;
		private System.ComponentModel.IContainer myComponents;
		private System.Windows.Forms.Panel myPanel;
		private Microsoft.VisualBasic.Compatibility.VB6.DirListBox myOutputDirListBox;
		private System.Windows.Forms.ToolTip myToolTip;
		private string myDefaultFileExtension = "";
		/// <summary>
		/// When false, the typed name is used as is, with no extension check.
		/// </summary>
		private bool myDefaultFileExtensionRequired = false;
		private string myFilename = "";
		private string myPath = "";
		private bool myEnableOutputFile = true;

		public event OutputFilenameChangedEventHandler OutputFilenameChangedEvent;

		public int FilenameLength
		{
			get
			{
				// Stays zero until the text box first changes, because myFilename starts empty.
				return myFilename.Length;
			}
		}

		[
			Description("The default extension of the file to be saved")
		]
		public string DefaultFileExtension
		{
			get
			{
				return myDefaultFileExtension;
			}
			
			set
			{
				// A value like *.csv passes; csv or .csv throws, and a null value fails inside
				// StartsWith.
				if (!value.StartsWith("*."))
					throw new Exception("Extension must be in the form *.ext");
				
				myDefaultFileExtension = value;
			}
		}
	    
		[
			Description("Flag indicating if the default file extension is required")
		]
		public bool DefaultFileExtensionRequired
		{
			get
			{
				return myDefaultFileExtensionRequired;
			}
			set
			{
				myDefaultFileExtensionRequired = value;
			}
		}

		public string Filename
		{
			get
			{
				return myFilename;
			}
		}

		public string Path
		{
			get
			{
				return myPath;
			}
		}

		public bool EnableOutputFile
		{
			get
			{
				return myEnableOutputFile;
			}
			set
			{
				myEnableOutputFile = value;
				// Hiding the box does not clear myFilename, so Filename keeps the last composed
				// name.
				myOutputFilenameTextBox.Visible = value;
			}
		}

		/// <summary>
		/// myPath starts at the folder list's initial Path, so Path has a value before any user
		/// action.
		/// </summary>
		public OutputFilesControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// let's keep track of where they are
			myPath = myOutputDirListBox.Path;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(myComponents != null)
				{
					myComponents.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.myComponents = new System.ComponentModel.Container();
			this.myOutputDriveListBox = new Microsoft.VisualBasic.Compatibility.VB6.DriveListBox();
			this.myOutputFilenameTextBox = new System.Windows.Forms.TextBox();
			this.myPanel = new System.Windows.Forms.Panel();
			this.myOutputDirListBox = new Microsoft.VisualBasic.Compatibility.VB6.DirListBox();
			this.myToolTip = new System.Windows.Forms.ToolTip(this.myComponents);
			this.myPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// myOutputDriveListBox
			// 
			this.myOutputDriveListBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.myOutputDriveListBox.Location = new System.Drawing.Point(0, 0);
			this.myOutputDriveListBox.Name = "myOutputDriveListBox";
			this.myOutputDriveListBox.Size = new System.Drawing.Size(312, 21);
			this.myOutputDriveListBox.TabIndex = 10;
			this.myToolTip.SetToolTip(this.myOutputDriveListBox, "Driver");
			this.myOutputDriveListBox.SelectedIndexChanged += new System.EventHandler(this.myOutputDriveListBox_SelectedIndexChanged);
			// 
			// myOutputFilenameTextBox
			// 
			this.myOutputFilenameTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.myOutputFilenameTextBox.Location = new System.Drawing.Point(0, 372);
			this.myOutputFilenameTextBox.Name = "myOutputFilenameTextBox";
			this.myOutputFilenameTextBox.Size = new System.Drawing.Size(312, 20);
			this.myOutputFilenameTextBox.TabIndex = 9;
			this.myOutputFilenameTextBox.Text = "";
			this.myToolTip.SetToolTip(this.myOutputFilenameTextBox, "File name");
			this.myOutputFilenameTextBox.TextChanged += new System.EventHandler(this.myOutputFilenameTextBox_TextChanged);
			// 
			// myPanel
			// 
			this.myPanel.Controls.Add(this.myOutputDirListBox);
			this.myPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myPanel.Location = new System.Drawing.Point(0, 21);
			this.myPanel.Name = "myPanel";
			this.myPanel.Size = new System.Drawing.Size(312, 351);
			this.myPanel.TabIndex = 11;
			// 
			// myOutputDirListBox
			// 
			this.myOutputDirListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myOutputDirListBox.IntegralHeight = false;
			this.myOutputDirListBox.Location = new System.Drawing.Point(0, 0);
			this.myOutputDirListBox.Name = "myOutputDirListBox";
			this.myOutputDirListBox.Size = new System.Drawing.Size(312, 351);
			this.myOutputDirListBox.TabIndex = 9;
			this.myToolTip.SetToolTip(this.myOutputDirListBox, "Folder");
			this.myOutputDirListBox.DoubleClick += new System.EventHandler(this.OutputDirListBoxDoubleClick);
			this.myOutputDirListBox.SelectedIndexChanged += new System.EventHandler(this.OutputDirListBoxSelectedIndexChanged);
			// 
			// OutputFilesControl
			// 
			this.Controls.Add(this.myPanel);
			this.Controls.Add(this.myOutputDriveListBox);
			this.Controls.Add(this.myOutputFilenameTextBox);
			this.Name = "OutputFilesControl";
			this.Size = new System.Drawing.Size(312, 392);
			this.myPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void myOutputDriveListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Check to see if the drive exists
			try
			{
				// If this assignment throws IOException, myPath and myFilename keep their previous
				// values and only the message is shown.
				myOutputDirListBox.Path = myOutputDriveListBox.Drive;
				//Keep track of where we are
				myPath = myOutputDirListBox.Path;
				// A file name already typed moves to the new folder.
				if (myOutputFilenameTextBox.Text.Length > 0)
					myOutputFilenameTextBox_TextChanged(sender, e);

			}
			catch ( System.IO.IOException ) 
			{
				//If the drive doesn't exists, just return
				MessageBox.Show("Drive not available please try again.", Application.ProductName);
				return;
			}
		}

		private void myOutputFilenameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Copy the path
			myFilename = myOutputDirListBox.Path + "\\" + myOutputFilenameTextBox.Text;

			if (myDefaultFileExtensionRequired)
			{
				// With *.csv and folder C:\out, typing report gives C:\out\report.csv, while
				// report.CSV is left unchanged because both sides are upper-cased before
				// comparing.
				if (!myFilename.ToUpper(CultureInfo.CurrentCulture).EndsWith(myDefaultFileExtension.ToUpper(CultureInfo.CurrentCulture).Substring(1)))
					myFilename += myDefaultFileExtension.Substring(1);
			}
			
			// Only the length travels in the event; the name itself is read through Filename.
			OutputFilenameChangedEventArgs args = new OutputFilenameChangedEventArgs(myFilename.Length);
			
			// Let our listeners know the size of the box has changed
			if (OutputFilenameChangedEvent != null)
				OutputFilenameChangedEvent(this,args);
		}

		private void OutputDirListBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			//Keep track of where we are
			myPath = myOutputDirListBox.Path;
			// An empty text box leaves myFilename as it was, so it can still point to the previous
			// folder.
			if (myOutputFilenameTextBox.Text.Length > 0)
				myOutputFilenameTextBox_TextChanged(sender, e);
		}

		private void OutputDirListBoxDoubleClick(object sender, System.EventArgs e)
		{
			//Keep track of where we are
			myPath = myOutputDirListBox.Path;		
			if (myOutputFilenameTextBox.Text.Length > 0)
				myOutputFilenameTextBox_TextChanged(sender, e);
		}
	}
}
