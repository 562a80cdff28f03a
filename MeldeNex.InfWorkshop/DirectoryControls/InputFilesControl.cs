/*
 * Lets the user pick a drive, a folder and files within it, and reports how many files are listed
 * or selected. A hidden file list, filtered by Pattern for the current folder, supplies the raw
 * names; PopulateFiles copies them into the visible list, keeping only those with a partner file
 * when NeedFilePair is set. The drive, folder-selection and folder double-click handlers first
 * point the hidden list at the new folder, then repopulate and raise InputFilesChoiceChanged with
 * the listed count. Selection changes raise the same event with the selected count, and
 * SelectedFiles turns the choice into full paths when read.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MeldeNex.InfWorkshop.DirectoryControls
{
	/// <summary>
	/// Specialized Windows control to handle file selection.
	/// </summary>
	public class InputFilesControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Raised only when a handler is attached; its count means listed files after a
        /// repopulation and selected files after a selection change.
        /// </summary>
        public event InputFilesChoiceChangedEventHandler InputFilesChoiceChanged;

        /// <summary>
        /// Kept invisible; its Items, already filtered by Pattern for its Path, are the only input
        /// PopulateFiles reads.
        /// </summary>
        private Microsoft.VisualBasic.Compatibility.VB6.FileListBox myInputFileListBox;
        private Microsoft.VisualBasic.Compatibility.VB6.DriveListBox myInputDriveListBox;
        private System.ComponentModel.IContainer myComponents;
        /// <summary>
        /// The list users see and select from; MultiExtended allows several entries to be selected
        /// with Shift and Ctrl.
        /// </summary>
        private System.Windows.Forms.ListBox myListBox;
        private System.Windows.Forms.Panel myPanel;
        private Microsoft.VisualBasic.Compatibility.VB6.DirListBox myInputDirListBox;
        private System.Windows.Forms.ToolTip myToolTip;

        #region Public properties

        /// <summary>
        /// Read only by PopulateFiles, so changing it alters the visible list only at the next
        /// folder or drive change.
        /// </summary>
        [
        Description("Flag indicating if a file needs another file with the same base name and a different extension to display in the file list.")
        ]
        public bool NeedFilePair
        {
            get
            {
                return myNeedFilePair;
            }
            set
            {
                myNeedFilePair = value;
            }
        }

        /// <summary>
        /// Assigning it does not rebuild the visible list; that happens only when PopulateFiles
        /// next runs.
        /// </summary>
        [
        Description("Pattern to display in the file list.")
        ]
        public String Pattern
        {
            get
            {
                return myPattern;
            }
            set
            {
                // A null value throws NullReferenceException here rather than the custom message.
                if (!(value.StartsWith("*.")))
                {
                    throw new Exception("Pattern must be in the form *.extension");
                }

                // Assigned to the hidden file list too, which decides which files PopulateFiles
                // sees.
                myPattern = value;

                myInputFileListBox.Pattern = value;
            }
        }

        /// <summary>
        /// Used only while NeedFilePair is true; the file list itself is still filtered by Pattern
        /// alone.
        /// </summary>
        [
        Description("Needed associated pattern for files in Pattern field to be displayed.")
        ]
        public String PairPattern
        {
            get
            {
                return myPairPattern;
            }
            set
            {
                // An empty value is ignored and leaves the previous pair pattern in place.
                if (value.Length > 0)
                {
                    if (!value.StartsWith("*."))
                    {
                        throw new Exception("Pattern must be in the form *.extension");
                    }

                    myPairPattern = value;

                    // Keeps ".ext" so it can be appended to a base name, e.g. "*.dat" gives
                    // ".dat".
                    myPairPatternWithoutLeadingAsterisk = value.Substring(1);
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read into one shared list, so a list returned earlier changes on the
        /// next read.
        /// </summary>
        public ArrayList SelectedFiles
        {
            get
            {
                mySelectedFiles.Clear();

                if (myListBox.SelectedItems.Count == 0) 
                {
                    // With nothing selected, the result is every listed file when this flag is
                    // set, or empty otherwise.
                    if (mySelectNoneEqualsSelectAll)
                    {
                        foreach (string aFilename in myListBox.Items)
                        {
                            // Builds full paths from the current folder plus the listed names.
                            mySelectedFiles.Add(myInputDirListBox.Path + "\\" + aFilename);
                        }
                    }
                }
                else 
                {
                    foreach (string aFilename in myListBox.SelectedItems)
                    {
                        mySelectedFiles.Add(myInputDirListBox.Path + "\\" + aFilename);
                    }
                }

                return mySelectedFiles;
            }
        }

        /// <summary>
        /// Read only by SelectedFiles, where it decides the result when nothing is selected.
        /// </summary>
        [
        Description("Flag indicating that if none of the files are selected in a directory to treat the directory as if all of the files were selected.")
        ]
        public bool SelectNoneEqualsSelectAll
        {
            get
            {
                return mySelectNoneEqualsSelectAll;
            }
            set
            {
                mySelectNoneEqualsSelectAll = value;
            }
        }

        #endregion

        #region Private fields

        private bool myNeedFilePair = false;

        private String myPattern = "";
        private String myPairPattern = "";

        /// <summary>
        /// Stays empty until a valid PairPattern is set; with it empty and NeedFilePair on, "a.inf"
        /// is checked against "folder\a" with no extension.
        /// </summary>
        private String myPairPatternWithoutLeadingAsterisk = "";

        /// <summary>
        /// The one list instance handed out by every SelectedFiles read.
        /// </summary>
        private ArrayList mySelectedFiles = new ArrayList();

        private bool mySelectNoneEqualsSelectAll = false;

        #endregion

        public InputFilesControl()
		{
            InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (myComponents != null)
				{
					myComponents.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// The tooltip is created with myComponents, so Dispose releases it through that container.
        /// The Fill panel is added first so it is docked last and takes only the space left by the
        /// drive list docked at the top and the file list docked at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
           this.myComponents = new System.ComponentModel.Container();
           this.myInputFileListBox = new Microsoft.VisualBasic.Compatibility.VB6.FileListBox();
           this.myInputDriveListBox = new Microsoft.VisualBasic.Compatibility.VB6.DriveListBox();
           this.myListBox = new System.Windows.Forms.ListBox();
           this.myPanel = new System.Windows.Forms.Panel();
           this.myInputDirListBox = new Microsoft.VisualBasic.Compatibility.VB6.DirListBox();
           this.myToolTip = new System.Windows.Forms.ToolTip(this.myComponents);
           this.myPanel.SuspendLayout();
           this.SuspendLayout();
           // 
           // myInputFileListBox
           // 
           this.myInputFileListBox.Hidden = true;
           this.myInputFileListBox.Location = new System.Drawing.Point(120, 104);
           this.myInputFileListBox.Name = "myInputFileListBox";
           this.myInputFileListBox.Pattern = "*.inf";
           this.myInputFileListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
           this.myInputFileListBox.Size = new System.Drawing.Size(96, 30);
           this.myInputFileListBox.TabIndex = 6;
           this.myInputFileListBox.Visible = false;
           // 
           // myInputDriveListBox
           // 
           this.myInputDriveListBox.Dock = System.Windows.Forms.DockStyle.Top;
           this.myInputDriveListBox.Location = new System.Drawing.Point(0, 0);
           this.myInputDriveListBox.Name = "myInputDriveListBox";
           this.myInputDriveListBox.Size = new System.Drawing.Size(480, 21);
           this.myInputDriveListBox.TabIndex = 5;
           this.myToolTip.SetToolTip(this.myInputDriveListBox, "Driver");
           this.myInputDriveListBox.SelectedIndexChanged += new System.EventHandler(this.myInputDriveListBox_SelectedIndexChanged);
           // 
           // myListBox
           // 
           this.myListBox.Dock = System.Windows.Forms.DockStyle.Bottom;
           this.myListBox.Location = new System.Drawing.Point(0, 420);
           this.myListBox.Name = "myListBox";
           this.myListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
           this.myListBox.Size = new System.Drawing.Size(480, 212);
           this.myListBox.TabIndex = 7;
           this.myToolTip.SetToolTip(this.myListBox, "File list");
           this.myListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListBoxKeyDown);
           this.myListBox.SelectedIndexChanged += new System.EventHandler(this.ListBoxSelectedIndexChanged);
           // 
           // myPanel
           // 
           this.myPanel.Controls.Add(this.myInputDirListBox);
           this.myPanel.Dock = System.Windows.Forms.DockStyle.Fill;
           this.myPanel.Location = new System.Drawing.Point(0, 21);
           this.myPanel.Name = "myPanel";
           this.myPanel.Size = new System.Drawing.Size(480, 399);
           this.myPanel.TabIndex = 8;
           // 
           // myInputDirListBox
           // 
           this.myInputDirListBox.Dock = System.Windows.Forms.DockStyle.Fill;
           this.myInputDirListBox.IntegralHeight = false;
           this.myInputDirListBox.Location = new System.Drawing.Point(0, 0);
           this.myInputDirListBox.Name = "myInputDirListBox";
           this.myInputDirListBox.Size = new System.Drawing.Size(480, 399);
           this.myInputDirListBox.TabIndex = 5;
           this.myToolTip.SetToolTip(this.myInputDirListBox, "Folder");
           this.myInputDirListBox.DoubleClick += new System.EventHandler(this.myInputDirListBox_DoubleClick);
           this.myInputDirListBox.SelectedIndexChanged += new System.EventHandler(this.myInputDirListBox_SelectedIndexChanged);
           // 
           // InputFilesControl
           // 
           this.Controls.Add(this.myPanel);
           this.Controls.Add(this.myListBox);
           this.Controls.Add(this.myInputFileListBox);
           this.Controls.Add(this.myInputDriveListBox);
           this.Name = "InputFilesControl";
           this.Size = new System.Drawing.Size(480, 632);
           this.myPanel.ResumeLayout(false);
           this.ResumeLayout(false);
        }

        /// <summary>
        /// Add or remove files to be displayed in the dialog.
        /// </summary>
        private void PopulateFiles()
        {
            // Rebuilt from the hidden file list, which already applies Pattern in the current
            // folder.
            myListBox.Items.Clear();

            foreach (string aFilename in myInputFileListBox.Items)
            {
                if (myNeedFilePair)
                {
                    // Partner path is the same folder and base name with the pair extension, e.g.
                    // "a.inf" needs "a.dat" when PairPattern is "*.dat".
                    String aPairFilename = myInputDirListBox.Path + "\\" + Path.GetFileNameWithoutExtension(aFilename) + myPairPatternWithoutLeadingAsterisk;

                    // FileInfo.Exists returns false for a missing partner rather than throwing, so
                    // the check needs no exception handling.
                    FileInfo aPairFileInfo = new FileInfo(aPairFilename);

                    // Files whose partner is missing are left out; with NeedFilePair off every
                    // file is listed.
                    if (aPairFileInfo.Exists)
                    {
                        myListBox.Items.Add(aFilename);
                    }
                }
                else
                {
                    myListBox.Items.Add(aFilename);
                }
            }
        }

        private void myInputDirListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // The hidden file list must follow the folder before PopulateFiles reads its items.
            myInputFileListBox.Path = myInputDirListBox.Path;

            PopulateFiles();

            Cursor = Cursors.Default;

            // For a folder with five matching files of which three have partners under
            // NeedFilePair, the event carries 3.
            InputFilesChoiceChangedEventArgs aDisplayedFilesListChangedEventArgs = new InputFilesChoiceChangedEventArgs(myListBox.Items.Count);
            if (InputFilesChoiceChanged != null)
                InputFilesChoiceChanged(this, aDisplayedFilesListChangedEventArgs);
        }

        /// <summary>
        /// Only IOException is caught; when it is, the paths and lists keep their earlier values,
        /// the cursor is restored in the catch block and no event is raised.
        /// </summary>
        private void myInputDriveListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // Switching drive moves the folder list to that drive's current folder, which then
                // drives the file list.
                myInputDirListBox.Path = myInputDriveListBox.Drive;

                myInputFileListBox.Path = myInputDirListBox.Path;

                PopulateFiles();

                Cursor = Cursors.Default;

                InputFilesChoiceChangedEventArgs aDisplayedFilesListChangedEventArgs = new InputFilesChoiceChangedEventArgs(myListBox.Items.Count);
                if (InputFilesChoiceChanged != null)
                    InputFilesChoiceChanged(this, aDisplayedFilesListChangedEventArgs);
            }
            catch (IOException)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("Drive not available please try again.", Application.ProductName);
            }
        }

        /// <summary>
        /// Repeats the folder-selection work without changing the cursor, so double-clicking
        /// refreshes the list and the count even when the selection did not change.
        /// </summary>
        private void myInputDirListBox_DoubleClick(object sender, System.EventArgs e)
        {
            myInputFileListBox.Path = myInputDirListBox.Path;

            PopulateFiles();

            InputFilesChoiceChangedEventArgs aDisplayedFilesListChangedEventArgs = new InputFilesChoiceChangedEventArgs(myListBox.Items.Count);
            if (InputFilesChoiceChanged != null)
                InputFilesChoiceChanged(this, aDisplayedFilesListChangedEventArgs);
        }

        private void ListBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            InputFilesChoiceChangedEventArgs anInputFilesChoiceChangedEventArgs = new InputFilesChoiceChangedEventArgs(myListBox.SelectedItems.Count);
            // Reports the selected count, not the listed count used by the folder and drive
            // handlers.
            if (InputFilesChoiceChanged != null)
                InputFilesChoiceChanged(this, anInputFilesChoiceChangedEventArgs);
        }

        /// <summary>
        /// Only Ctrl+A is handled here; every other key keeps the list box's default behaviour.
        /// </summary>
        private void ListBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.A)
                {
                    // Ctrl+A selects every entry one by one, which raises SelectedIndexChanged for
                    // each.
                    for (int anIndex = 0; anIndex < myListBox.Items.Count; anIndex++)
                    {
                        myListBox.SetSelected(anIndex, true);
                    }
                    // Forces an immediate repaint so the whole selection shows at once.
                    myListBox.Refresh();
                }
            }
        }
	}
}
