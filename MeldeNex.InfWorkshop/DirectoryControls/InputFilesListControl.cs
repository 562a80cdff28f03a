using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Globalization;

namespace MeldeNex.InfWorkshop.DirectoryControls
{
	/// <summary>
	///This class contains all things related to the input file list box that appears in
	///InfWorkshop.
	/// </summary>  
	public class InputFilesListControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer myComponents;
		private System.Windows.Forms.Label myInputLabel;
		private System.Windows.Forms.Button myAddButton;
		private System.Windows.Forms.ListBox myFilesListBox;
		private System.Windows.Forms.Label myOutputLabel;
		private System.Windows.Forms.Button myBrowseButton;
		private const string SaveAsFilter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*";
		private System.Windows.Forms.ContextMenu myInputFilesContextMenu;
		private System.Windows.Forms.MenuItem myRemoveMenuItem;
		private System.Windows.Forms.TextBox myOutputTextBox;
		private System.Windows.Forms.ToolTip myToolTip;
		private System.Windows.Forms.HelpProvider myHelpProvider;
		private PossibleOutputMode myOutputMode;
		private string myExtension = "All Files (*.*)|*.*";
		/// <summary>
		/// Seeded from the static array below, so adding an extension to that array also lets
		/// dropped files of that type through.
		/// </summary>
		private ArrayList myAllowableExtensions = new ArrayList(AllowableExtensions);
		private string myDisplayExtension = "*.*";
		/// <summary>
		/// Held in upper case because dropped extensions are upper-cased before the lookup; a
		/// lower-case entry here would never match.
		/// </summary>
		private static string[] AllowableExtensions = new string[] {".INF",".DAT",".HDR"};
		private const string helpFile = "InfWorkshop.chm";
        
        
		/// <summary>
		/// Construct and intialize the display
        /// 
        /// this class handles everything related to the selecting, deleting and storing of 
        /// INF files
        /// 
		/// </summary>
		public InputFilesListControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}


		/// <summary>
		/// This object is fired when someone double-clicks an item in the list box.
		/// </summary>
		public event FileDoubleClickedEventHandler FileDoubleClicked;

		/// <summary>
		/// This object is fired when the contents of the list box change.
		/// </summary>
		public event FilesListBoxCountChangedEventHandler FilesListBoxCountChanged;

		/// <summary>
		/// This object is fired when the contents of the output text box change.
		/// </summary>
		public event OutputLocationChangedEventHandler OutputLocationChanged;

		/// <summary>Get/Set file extension - this is the type of file used in the control</summary>
		[
			Description("Extensions that will appear when the Add button is selected.")
		]
		public string Extension 
		{
			get { return myExtension;
				}
			set { myExtension = value;
				}
		}

		

		/// <summary>Get/Set output mode - this describes what will be displayed in the control</summary>
		[
			Description("Directory display type when browse button is selected.")
		]
		public PossibleOutputMode OutputMode 
		{
			get { return myOutputMode;
				}
			set { myOutputMode = value;
				}
		}

		/// <summary>Get/Set display extension - this is the type of file shown in the file list box</summary>
		[
			Description("Files with this extension will appear in the Input Listbox.")
		]
		public string DisplayExtension 
		{
			get { return myDisplayExtension;
				}
			set { myDisplayExtension = value;
				}
		}

		/// <summary>Possible output results for the browse button</summary>
		public enum  PossibleOutputMode 
		{ 
			/// <summary>Show a list of files</summary>
			DirectoryList,
			/// <summary>Show a save file dialog</summary>
			FileList
		}

		/// <summary>Get the value of the selected files array</summary>
		public ArrayList SelectedFiles
		{
			// With a selection, only the selected entries are returned; with none, every entry in
			// the list is.
			get
			{
				ArrayList selFiles = new ArrayList();
				
				// First see if anything has been selected.
				if (myFilesListBox.SelectedItems.Count > 0)
				{
					foreach (object aFilename in myFilesListBox.SelectedItems)
					{
						selFiles.Add(aFilename);
					}
				}
					// If nothing has been selected, hand over all of them
				else
				{
					foreach (object aFilename in myFilesListBox.Items)
					{
						selFiles.Add(aFilename);
					}
				}
				
				//return the array list with the selected files
				return selFiles;
			}
		}

		/// <summary>Returns the path from the output textbox</summary>
		public string OutputPath
		{
			get
			{
				return myOutputTextBox.Text;
			}
		}		
        


		/// <summary>
		/// Utility function that used to determine whether the path entered in the output text
		/// box is valid.  If isFileRequired is true, then the path entered may be to a
		/// file name that does not exist yet. If isFileRequired is false, then the path
		/// entered must be for a directory that already exists.
		/// </summary>
		/// <param name="isFileRequired"> 
		/// Flag indicating whether the textbox expects a file in the Output path
		/// </param>
		/// <returns>
		/// Flag indicating whether the path is valid ( OK to Write )
		/// </returns>
		public bool IsOutputPathValid(bool isFileRequired) 
		{
			try
			{
				// An empty path is never valid and falls through to the final false.
				if (OutputPath.Length > 0)
				{
					//see if we have a filename to check		
					if (isFileRequired == true && Path.GetFileName(OutputPath).Length == 0)
						return false;

					// A bare root such as C:\ has an empty directory name, so it is accepted on
					// its root alone.
					if (Path.GetDirectoryName(OutputPath) == "")
					{
						if (Path.GetPathRoot(OutputPath).Length > 0)
							return true;
					}
					else
					{
						String testDirectoryPath = Path.GetDirectoryName(OutputPath);
						if (testDirectoryPath == null)
							return true;
						// In file mode the file itself may not exist yet; only its parent folder
						// has to.
						if (isFileRequired)
						{
							if (Directory.Exists(testDirectoryPath))
								return true;
						}
						else
						{
							// In folder mode the whole path must be an existing directory.
							if (!Directory.Exists(OutputPath)) 
								return false;
							return true;
						}
					}	
				}
			}
			catch (ArgumentException)
			{
				// filename passed in has invalid characters
				return false;
			}
			return false;
		}
        

		/// <summary>
		/// Performs cleanup for the control
		/// </summary>
		/// <param name="disposing">flag indicating we are cleaning up the object</param>
		protected override void Dispose(bool disposing)
		{
			//clean-up the objects	
			if (disposing) 
			{
				if (myComponents != null) 
				{
					myComponents.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.myComponents = new System.ComponentModel.Container();
			this.myInputLabel = new System.Windows.Forms.Label();
			this.myAddButton = new System.Windows.Forms.Button();
			this.myFilesListBox = new System.Windows.Forms.ListBox();
			this.myInputFilesContextMenu = new System.Windows.Forms.ContextMenu();
			this.myRemoveMenuItem = new System.Windows.Forms.MenuItem();
			this.myOutputLabel = new System.Windows.Forms.Label();
			this.myOutputTextBox = new System.Windows.Forms.TextBox();
			this.myBrowseButton = new System.Windows.Forms.Button();
			this.myToolTip = new System.Windows.Forms.ToolTip(this.myComponents);
			this.myHelpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// myInputLabel
			// 
			this.myInputLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.myInputLabel.Location = new System.Drawing.Point(4, 8);
			this.myInputLabel.Name = "myInputLabel";
			this.myInputLabel.Size = new System.Drawing.Size(72, 24);
			this.myInputLabel.TabIndex = 0;
			this.myInputLabel.Text = "Input Files";
			this.myInputLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// myAddButton
			// 
			this.myAddButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.myAddButton.Location = new System.Drawing.Point(136, 8);
			this.myAddButton.Name = "myAddButton";
			this.myAddButton.TabIndex = 1;
			this.myAddButton.Text = "&Add";
			this.myToolTip.SetToolTip(this.myAddButton, "Add source files");
			this.myAddButton.Click += new System.EventHandler(this.MyAddButtonClick);
			// 
			// myFilesListBox
			// 
			this.myFilesListBox.AllowDrop = true;
			this.myFilesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right) 
				| System.Windows.Forms.AnchorStyles.Bottom)));
			this.myFilesListBox.ContextMenu = this.myInputFilesContextMenu;
			this.myHelpProvider.SetHelpKeyword(this.myFilesListBox, "");
			this.myFilesListBox.HorizontalScrollbar = true;
			this.myFilesListBox.Location = new System.Drawing.Point(4, 40);
			this.myFilesListBox.Name = "myFilesListBox";
			this.myFilesListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.myHelpProvider.SetShowHelp(this.myFilesListBox, true);
			this.myFilesListBox.Size = new System.Drawing.Size(208, 277);
			this.myFilesListBox.TabIndex = 2;
			this.myToolTip.SetToolTip(this.myFilesListBox, "Source files");
			this.myFilesListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyFilesListBoxKeyDown);
			this.myFilesListBox.DoubleClick += new System.EventHandler(this.MyFilesListBoxDoubleClick);
			this.myFilesListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.MyFilesListBoxDragDrop);
			this.myFilesListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.MyFilesListBoxDragEnter);
			this.myFilesListBox.SelectedIndexChanged += new System.EventHandler(this.FilesListBoxSelectedIndexChanged);
			// 
			// myInputFilesContextMenu
			// 
			this.myInputFilesContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.myRemoveMenuItem});
			// 
			// myRemoveMenuItem
			// 
			this.myRemoveMenuItem.Index = 0;
			this.myRemoveMenuItem.Text = "&Remove From List";
			this.myRemoveMenuItem.Click += new System.EventHandler(this.MyRemoveMenuItemClick);
			// 
			// myOutputLabel
			// 
			this.myOutputLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.myOutputLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.myOutputLabel.Location = new System.Drawing.Point(4, 328);
			this.myOutputLabel.Name = "myOutputLabel";
			this.myOutputLabel.Size = new System.Drawing.Size(72, 24);
			this.myOutputLabel.TabIndex = 3;
			this.myOutputLabel.Text = "Output";
			this.myOutputLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// myOutputTextBox
			// 
			this.myOutputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.myOutputTextBox.Location = new System.Drawing.Point(88, 328);
			this.myOutputTextBox.Name = "myOutputTextBox";
			this.myOutputTextBox.Size = new System.Drawing.Size(88, 20);
			this.myOutputTextBox.TabIndex = 4;
			this.myOutputTextBox.Text = "";
			this.myToolTip.SetToolTip(this.myOutputTextBox, "Path");
			this.myOutputTextBox.TextChanged += new System.EventHandler(this.OutputTextBoxTextChanged);
			// 
			// myBrowseButton
			// 
			this.myBrowseButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.myBrowseButton.Location = new System.Drawing.Point(188, 328);
			this.myBrowseButton.Name = "myBrowseButton";
			this.myBrowseButton.Size = new System.Drawing.Size(24, 23);
			this.myBrowseButton.TabIndex = 5;
			this.myBrowseButton.Text = "&...";
			this.myToolTip.SetToolTip(this.myBrowseButton, "Browse");
			this.myBrowseButton.Click += new System.EventHandler(this.MyBrowseButtonClick);
			// 
			// InputFilesListControl
			// 
			this.Controls.Add(this.myBrowseButton);
			this.Controls.Add(this.myOutputTextBox);
			this.Controls.Add(this.myOutputLabel);
			this.Controls.Add(this.myFilesListBox);
			this.Controls.Add(this.myAddButton);
			this.Controls.Add(this.myInputLabel);
			this.Name = "InputFilesListControl";
			this.Size = new System.Drawing.Size(224, 360);
			this.ResumeLayout(false);

		}
		#endregion

		private void MyAddButtonClick(object sender, System.EventArgs e)
		{
			// flag to indicate whether the list box was changed.
			bool changed = false;

			//Display an Open File Dialog
			OpenFileDialog openFileDlg = new OpenFileDialog();
			// The filter comes from the Extension property as a dialog filter string, not the
			// "*.ext" form used by DisplayExtension.
			openFileDlg.Filter = myExtension;
			openFileDlg.Multiselect = true;

			//Save the result
			DialogResult result = DialogResult.None;		
			try 
			{
				result = openFileDlg.ShowDialog();
			}
			catch (InvalidOperationException)
			{
				// attempt to add too many files at once
				MessageBox.Show("You selected too many files.  Please select fewer files and try again.", Application.ProductName);
				return;
			}			

			// if OK is selected
			//  then add files
			if (result == DialogResult.OK)
			{
				// add each selected filename to the list
				foreach (string filename in openFileDlg.FileNames)
				{
					// The chosen file is swapped for its sibling with the display extension. For
					// example, with DisplayExtension ".INF", picking C:\d\a.DAT adds C:\d\a.INF,
					// and only when that file exists.
					string baseLocationWithPath = GetBaseNameWithPath(filename) + myDisplayExtension;
					if (File.Exists(baseLocationWithPath))
						if (AddFileToList(baseLocationWithPath))
						{
							changed = true;
						}
				}
			}

			// if list box changed
			if (changed)
			{
				// Raised only when at least one new entry was added, and it passes the total
				// count.
				if (FilesListBoxCountChanged != null)
					FilesListBoxCountChanged(this, myFilesListBox.Items.Count);
			}
		}

		/// <summary>
		/// Duplicates are ignored, so the list keeps each path once, and the return value tells the
		/// caller whether anything was added.
		/// </summary>
		private bool AddFileToList(string theFilename)
		{
			// If the file isn't already in the list, 
			if (!myFilesListBox.Items.Contains(theFilename))
			{
				// Add it to the list, and set a flag to indicate
				// whether the list changed
				myFilesListBox.Items.Add(theFilename);
				return true;
			}
			return false; 
		}

		private void MyBrowseButtonClick(object sender, System.EventArgs e)
		{
			// if the browser dialog is to be displayed.
			if (myOutputMode == PossibleOutputMode.DirectoryList)
			{
				// create a new dialog
				FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();

				// if OK was selected
				//  set the text box
				if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
				{
					myOutputTextBox.Text = folderBrowserDlg.SelectedPath;
				}
			}
				// otherwise, the file save as dialog is to be displayed.
			else
			{
				// create a new save file dialog
				SaveFileDialog saveFileDlg = new SaveFileDialog();
				//Set the default filter
				saveFileDlg.Filter = SaveAsFilter;


				// if OK was selected,
				//  set the text box
				if (saveFileDlg.ShowDialog()== DialogResult.OK)
				{
					myOutputTextBox.Text = saveFileDlg.FileName;
				}
			}
		}

		private void MyFilesListBoxDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// if the data being dragged is a file,
			//  set the cursor
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Copy is included so that a copy drag from Explorer is accepted, not just a move.
				e.Effect = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
			}
			else
			{
				// otherwise, cancel
				e.Effect = DragDropEffects.None;
			}
		}

		private void MyFilesListBoxDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// a flag to keep track of whether the list box changed
			bool changedFilesListBox = false;
			// a flag to keep track of bad ( non .inf ) files
			bool badFileEntries = false;

            //Get the list of filenames
			string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			//Change the mouse to a waitcursor during this process
			Cursor = Cursors.WaitCursor;
			//Run through each filename and add it to the list
			// The brief checks will verify it is an inf file ( or the correct extension )
			foreach (string filename in filenames)
			{
				//Check to see that type of file is correct
				String theExtension = Path.GetExtension(filename).ToUpper(CultureInfo.InvariantCulture);
				// Files whose extension is not in the allowed list are skipped.
				if (myAllowableExtensions.Contains(theExtension))
				{
					// Same sibling swap as in the Add button handler: the base name is kept and
					// the display extension is appended.
					string baseLocationWithPath = GetBaseNameWithPath(filename)+ myDisplayExtension;
					// replace the file extension with the display extension and,
					// if that file exists, add it to the file list box.
					if (File.Exists(baseLocationWithPath))
						if (AddFileToList(baseLocationWithPath))
						{
							changedFilesListBox = true;
						}
				}
				else
				{
					badFileEntries = true;		
				}
			}


			//Always return the cursor to the default when done
			Cursor = Cursors.Default;

			//If something was added, let our listeners know
			if (changedFilesListBox)
			{
				FilesListBoxCountChanged(this, myFilesListBox.Items.Count);				
			}
		}

		private string GetBaseNameWithPath(string theFilename)
		{
			// The directory and the name are rejoined with a backslash, dropping only the last
			// extension. For example, C:\d\a.b.DAT becomes C:\d\a.b.
			return (Path.GetDirectoryName(theFilename) + "\\" + Path.GetFileNameWithoutExtension(theFilename));
		}


		/// <summary>
		/// Raises FileDoubleClicked with the selected path.
		/// </summary>
		private void MyFilesListBoxDoubleClick(object sender, System.EventArgs e)
		{
			// if an item was selected, fire the double clicked event
			if (myFilesListBox.SelectedItem != null && FileDoubleClicked != null)
			{
				FileDoubleClicked(this, myFilesListBox.SelectedItem.ToString());
			}
		}

		private void MyRemoveMenuItemClick(object sender, System.EventArgs e)
		{
			RemoveSelectedFilesFromList();		
		}

		private void MyFilesListBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// delete pressed
			if (e.KeyCode.Equals(Keys.Delete))
			{
				RemoveSelectedFilesFromList();
			}
		}
	
		private void RemoveSelectedFilesFromList()
		{
			// flag to indicate list box was changed.
			bool listBoxChanged = false;

			// create a temp array to hold the selected items
			ArrayList selectedArray = new ArrayList();
			// The selection is copied first because removing items changes SelectedItems while it
			// is being enumerated.
			foreach (object o in myFilesListBox.SelectedItems)
			{
				// add each item to the array
				selectedArray.Add(o);
			}

			//Loop through the selected entries and remove them
			foreach(object selectedItem in selectedArray)
			{
				// remove the file from the list
				myFilesListBox.Items.Remove(selectedItem);
				listBoxChanged = true;
			}
		
			// send the appropriate message if the list changed
			if (listBoxChanged && FilesListBoxCountChanged != null)
			{
				FilesListBoxCountChanged(this, myFilesListBox.Items.Count);				
			}
		}

		private void OutputTextBoxTextChanged(object sender, System.EventArgs e)
		{
			if (OutputLocationChanged != null)
				OutputLocationChanged(this, myOutputTextBox.Text);
		}

		/// <summary>
		/// This reports the number of selected items, not the total item count that the other
		/// raisers of this event pass.
		/// </summary>
		private void FilesListBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			//Fire an event to indicate the list box has changed
			if (FilesListBoxCountChanged != null)
				FilesListBoxCountChanged(this, myFilesListBox.SelectedItems.Count);
		}	
	}
}
