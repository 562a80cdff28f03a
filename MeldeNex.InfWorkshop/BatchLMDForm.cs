/*
 * Lets the user pick event groups from a batch of input files and export them as LMD output.
 * Whenever the input list's count changes, the form rebuilds a checkable tree: one top-level node
 * per event-group base name, shared by all files, with gray child nodes for that group's
 * parameters. It also keeps one Sample per selected file. Checking a top-level node pushes its
 * state down to its children, and direct clicks on child nodes are reverted. Export pairs each
 * sample with each checked top-level node and writes an LMD file for every pair.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfWorkshop.BatchStatusBar;
using MeldeNex.InfWorkshop.DirectoryControls;
using MeldeNex.InfFiles.Utilities;
using MeldeNex.InfFiles.XmlParsing;
using System.Globalization;

namespace MeldeNex.InfWorkshop
{
	/// <summary>
	/// Batch LMD export GUI.
	/// </summary>
	public class BatchLMDForm : Form
	{
		private const string HelpFile = "InfWorkshop.chm";

		/// <summary>
		/// Raised by BatchLMDFormClosing each time the form's Closing event fires, with
		/// FormClosingEventArgs built from an empty string.
		/// </summary>
		public event FormClosingEventHandler FormClosing;

		private System.Windows.Forms.ComboBox myComboBoxScale;
		private System.Windows.Forms.CheckBox myCheckBoxAutoScale;
		private System.Windows.Forms.Button myCloseButton;
		private System.Windows.Forms.Button myExportButton;
		private System.Windows.Forms.TreeView myDataListTreeView;
		private BatchStatusBar.BatchStatusBar myBatchStatusBar;
		private InputFilesListControl myInputFilesListControl;
		private System.Windows.Forms.Panel myLeftPanel;
		private System.Windows.Forms.Panel myRightPanel;
		private System.Windows.Forms.Label myEventGroupsLabel;
		private System.Windows.Forms.ToolTip myToolTip;
		private System.Windows.Forms.HelpProvider myHelpProvider;			
		private System.ComponentModel.IContainer components;

		private XmlParser myXmlParser = null;
		private int myInputFilesCount = 0;
		/// <summary>
		/// Holds one Sample per selected file, added in the same order as SelectedFiles.
		/// exportButton_Click relies on that order to pair sample i with file name i.
		/// </summary>
		private ArrayList mySelectedSamples = new ArrayList();
		/// <summary>
		/// Bit count parsed from the chosen scale item, for example 12 or 20. It is 0 while Auto
		/// Scale is unchecked.
		/// </summary>
		private int myScaleBits = 0;
		/// <summary>
		/// Set while a parent node copies its check state to its children, so
		/// DataListTreeViewAfterCheck leaves those child changes alone.
		/// </summary>
		private bool mySettingChildNodes = false;
		/// <summary>
		/// Set while a child's check is being flipped back, so the AfterCheck event raised by that
		/// flip returns at once.
		/// </summary>
		private bool myChangingAfterClick = false;

		/// <summary>
		/// Construct a new BatchLMD instance given
		/// a xml parser.
		/// </summary>
		public BatchLMDForm(XmlParser theXmlParser)
		{
			InitializeComponent();
			
			myXmlParser = theXmlParser;
			
			// Setup event handlers
			myInputFilesListControl.FileDoubleClicked += 
				new FileDoubleClickedEventHandler(OnFileDoubleClicked);
			myInputFilesListControl.FilesListBoxCountChanged += 
				new FilesListBoxCountChangedEventHandler(OnFilesListBoxCountChanged);
			myInputFilesListControl.OutputLocationChanged +=
				new OutputLocationChangedEventHandler(OnOutputLocationChanged);
		}

		/// <summary>
		/// checks the status of the buttons.
		/// </summary>
		private void CheckExportButtonStatus()
		{
			// Export needs at least one selected file, a valid output path and at least one
			// checked node. Any of these handlers can change one of the three, so each calls this
			// again.
			myExportButton.Enabled = (myInputFilesListControl.SelectedFiles.Count > 0) && 
				myInputFilesListControl.IsOutputPathValid(false) && NodeSelected();
		}

		/// <summary>
		/// Populate the data list tree view using the given
		/// list of selected files.
		/// </summary>
		private void PopulateDataListTree(ArrayList theSelectedFiles)
		{
			// Only populate if no items already exist in the list
			if (myDataListTreeView.Nodes.Count == 0)
			{
				// The samples are rebuilt together with the tree, so the two stay in step.
				mySelectedSamples.Clear();

				for (int i=0; i<theSelectedFiles.Count; i++)
				{
					// Get base names 
					Sample sample = new Sample((string)theSelectedFiles[i], myXmlParser);
					
					// Each file contributes its base names. Names already in the tree reuse the
					// existing node, so the tree holds the union over all files.
					ArrayList names = sample.GetEventGroupBaseNames();
					AddDataListBaseNames(names, sample);
					mySelectedSamples.Add(sample);
					// Lets the window repaint between files, since each Sample is built on the UI
					// thread.
					Application.DoEvents();
				}
			}			
		}

		/// <summary>
		/// Display all parameter names in the data list.
		/// </summary>
		private void AddDataListBaseNames(ArrayList theBaseNames, Sample theSample)
		{
			TreeNode parent = null;

			// Populate the base names
			for (int i=0; i<theBaseNames.Count; i++)
			{
				string name = (string)theBaseNames[i];

				bool found = false;
				// Check if base name exists before adding it
				foreach (TreeNode node in myDataListTreeView.Nodes)
				{
					// Matching is exact and case-sensitive, so "FL1" and "fl1" become separate
					// top-level nodes.
					if (node.Text.Equals(name))
					{
						found = true;
						parent = node;
						break;
					}
				}
					
				// Add a base name to the tree if it is not already in it
				if (!found)
				{
					TreeNode node = new TreeNode(name);
					myDataListTreeView.Nodes.Add(node);
					parent = node;
				}

				// Add in all parameters for this base name
				AddDataListParameterNames(parent, name, theSample);
				Application.DoEvents();
			}
		}
		
		/// <summary>
		/// Add parameters for the given base name node.
		/// </summary>
		/// <param name="theTreeNode"></param>
		private void AddDataListParameterNames(TreeNode theTreeNode, 
			string theBaseName, Sample theSample)
		{
			// Fills up the parameters
			ArrayList newNodes = new ArrayList();

			bool found = false;

			// Parameters are collected first and added afterwards, so the child list is not
			// changed while it is being searched.
			ArrayList parameters = theSample.GetEventGroupParameters(theBaseName);

			// Populate the parameter for each sample
			foreach (string parameter in parameters)
			{
				// A blank or whitespace-only parameter ends the whole loop rather than being
				// skipped. For example, with parameters "A", "", "B", only "A" is considered.
				if (parameter.Trim().Length == 0)
				{
					break;
				}

				found = false;
				// A parameter already added for this base name by an earlier file is not added
				// twice.
				foreach (TreeNode child in theTreeNode.Nodes)
				{
					if (child.Text.Equals(parameter))
					{
						found = true;
						break;
					}
				}

				// Add the  parameter to the list if it 
				// is not already in it.
				if (!found)
					newNodes.Add(parameter);
			}
			
			// Add the new parameter nodes
			foreach (string name in newNodes)
			{
				TreeNode node  = new TreeNode(name);
				// Gray marks these as parameter rows. Export reads only the checked state of the
				// top-level nodes.
				node.ForeColor = System.Drawing.Color.Gray;
				theTreeNode.Nodes.Add(node);
			}
		}
		
		/// <summary>
		/// Clean up any resources being used. 
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.myLeftPanel = new System.Windows.Forms.Panel();
			this.myInputFilesListControl = new MeldeNex.InfWorkshop.DirectoryControls.InputFilesListControl();
			this.myRightPanel = new System.Windows.Forms.Panel();
			this.myEventGroupsLabel = new System.Windows.Forms.Label();
			this.myDataListTreeView = new System.Windows.Forms.TreeView();
			this.myComboBoxScale = new System.Windows.Forms.ComboBox();
			this.myCheckBoxAutoScale = new System.Windows.Forms.CheckBox();
			this.myCloseButton = new System.Windows.Forms.Button();
			this.myExportButton = new System.Windows.Forms.Button();
			this.myHelpProvider = new System.Windows.Forms.HelpProvider();
			this.myBatchStatusBar = new MeldeNex.InfWorkshop.BatchStatusBar.BatchStatusBar();
			this.myToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.myLeftPanel.SuspendLayout();
			this.myRightPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// myLeftPanel
			// 
			this.myLeftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.myLeftPanel.Controls.Add(this.myInputFilesListControl);
			this.myLeftPanel.Location = new System.Drawing.Point(0, -4);
			this.myLeftPanel.Name = "myLeftPanel";
			this.myLeftPanel.Size = new System.Drawing.Size(280, 388);
			this.myLeftPanel.TabIndex = 17;
			// 
			// myInputFilesListControl
			// 
			this.myInputFilesListControl.DisplayExtension = ".dat";
			this.myInputFilesListControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myInputFilesListControl.Extension = "All Files (*.*)|*.*";
			this.myHelpProvider.SetHelpKeyword(this.myInputFilesListControl, "Export\\Export_LMD_files.htm");
			this.myHelpProvider.SetHelpNavigator(this.myInputFilesListControl, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpString(this.myInputFilesListControl, "Choose inf, dat or hdr files from Add button. Highnight files from input file lis" +
				"t and right click the mouth to remove them. Choose the folder and file name for" +
				" the csv file.");
			this.myInputFilesListControl.Location = new System.Drawing.Point(0, 0);
			this.myInputFilesListControl.Name = "myInputFilesListControl";
			this.myInputFilesListControl.OutputMode = MeldeNex.InfWorkshop.DirectoryControls.InputFilesListControl.PossibleOutputMode.DirectoryList;
			this.myHelpProvider.SetShowHelp(this.myInputFilesListControl, true);
			this.myInputFilesListControl.Size = new System.Drawing.Size(280, 388);
			this.myInputFilesListControl.TabIndex = 1;
			// 
			// myRightPanel
			// 
			this.myRightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.myRightPanel.Controls.Add(this.myEventGroupsLabel);
			this.myRightPanel.Controls.Add(this.myDataListTreeView);
			this.myRightPanel.Controls.Add(this.myComboBoxScale);
			this.myRightPanel.Controls.Add(this.myCheckBoxAutoScale);
			this.myRightPanel.Controls.Add(this.myCloseButton);
			this.myRightPanel.Controls.Add(this.myExportButton);
			this.myRightPanel.Location = new System.Drawing.Point(280, 0);
			this.myRightPanel.Name = "myRightPanel";
			this.myRightPanel.Size = new System.Drawing.Size(288, 384);
			this.myRightPanel.TabIndex = 19;
			// 
			// myEventGroupsLabel
			// 
			this.myEventGroupsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.myEventGroupsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.myEventGroupsLabel.Location = new System.Drawing.Point(16, 8);
			this.myEventGroupsLabel.Name = "myEventGroupsLabel";
			this.myEventGroupsLabel.Size = new System.Drawing.Size(264, 24);
			this.myEventGroupsLabel.TabIndex = 24;
			this.myEventGroupsLabel.Text = "Event Groups";
			this.myEventGroupsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.myEventGroupsLabel.Click += new System.EventHandler(this.EventGroupsLabelClick);
			// 
			// myDataListTreeView
			// 
			this.myDataListTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.myDataListTreeView.CheckBoxes = true;
			this.myHelpProvider.SetHelpKeyword(this.myDataListTreeView, "Export\\Export_LMD_files.htm");
			this.myHelpProvider.SetHelpNavigator(this.myDataListTreeView, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpString(this.myDataListTreeView, "After the file is selected chose event group to export.");
			this.myDataListTreeView.ImageIndex = -1;
			this.myDataListTreeView.Location = new System.Drawing.Point(16, 40);
			this.myDataListTreeView.Name = "myDataListTreeView";
			this.myDataListTreeView.SelectedImageIndex = -1;
			this.myHelpProvider.SetShowHelp(this.myDataListTreeView, true);
			this.myDataListTreeView.Size = new System.Drawing.Size(264, 272);
			this.myDataListTreeView.TabIndex = 23;
			this.myDataListTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.DataListTreeViewAfterCheck);
			// 
			// myComboBoxScale
			// 
			this.myComboBoxScale.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.myComboBoxScale.Enabled = false;
			this.myHelpProvider.SetHelpKeyword(this.myComboBoxScale, "Export\\Export_LMD_files.htm");
			this.myHelpProvider.SetHelpNavigator(this.myComboBoxScale, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpString(this.myComboBoxScale, "After the Scale button is selected chose a scale for data.");
			this.myComboBoxScale.Items.AddRange(new object[] {
																 "WinMDI (12 bits)",
																 "WinList 4.0 (12 bits)",
																 "WinList 5.0 (20 bits)"});
			this.myComboBoxScale.Location = new System.Drawing.Point(136, 320);
			this.myComboBoxScale.Name = "myComboBoxScale";
			this.myHelpProvider.SetShowHelp(this.myComboBoxScale, true);
			this.myComboBoxScale.Size = new System.Drawing.Size(140, 21);
			this.myComboBoxScale.TabIndex = 22;
			this.myComboBoxScale.SelectedIndexChanged += new System.EventHandler(this.ComboBoxScaleSelectedIndexChanged);
			// 
			// myCheckBoxAutoScale
			// 
			this.myCheckBoxAutoScale.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.myHelpProvider.SetHelpKeyword(this.myCheckBoxAutoScale, "Export\\Export_LMD_Files.htm");
			this.myHelpProvider.SetHelpNavigator(this.myCheckBoxAutoScale, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpString(this.myCheckBoxAutoScale, "Auto Scale button allows you to chose a scale for the data.");
			this.myCheckBoxAutoScale.Location = new System.Drawing.Point(16, 320);
			this.myCheckBoxAutoScale.Name = "myCheckBoxAutoScale";
			this.myHelpProvider.SetShowHelp(this.myCheckBoxAutoScale, true);
			this.myCheckBoxAutoScale.Size = new System.Drawing.Size(80, 24);
			this.myCheckBoxAutoScale.TabIndex = 21;
			this.myCheckBoxAutoScale.Text = "Auto Scale";
			this.myCheckBoxAutoScale.CheckedChanged += new System.EventHandler(this.CheckBoxAutoScaleCheckedChanged);
			// 
			// myCloseButton
			// 
			this.myCloseButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.myCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.myCloseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.myHelpProvider.SetHelpKeyword(this.myCloseButton, "Export\\Export_LMD_files.htm");
			this.myHelpProvider.SetHelpNavigator(this.myCloseButton, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpString(this.myCloseButton, "Click this button to close BatchLMDForm window.");
			this.myCloseButton.Location = new System.Drawing.Point(200, 352);
			this.myCloseButton.Name = "myCloseButton";
			this.myHelpProvider.SetShowHelp(this.myCloseButton, true);
			this.myCloseButton.TabIndex = 18;
			this.myCloseButton.Text = "C&lose";
			this.myCloseButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// myExportButton
			// 
			this.myExportButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.myExportButton.Enabled = false;
			this.myExportButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.myHelpProvider.SetHelpKeyword(this.myExportButton, "Export\\Export_LMD_files.htm");
			this.myHelpProvider.SetHelpNavigator(this.myExportButton, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpString(this.myExportButton, "Click this button to export the INF file to LMD file.");
			this.myExportButton.Location = new System.Drawing.Point(16, 352);
			this.myExportButton.Name = "myExportButton";
			this.myHelpProvider.SetShowHelp(this.myExportButton, true);
			this.myExportButton.TabIndex = 17;
			this.myExportButton.Text = "&Export";
			this.myExportButton.Click += new System.EventHandler(this.exportButton_Click);
			// 
			// myBatchStatusBar
			// 
			this.myBatchStatusBar.Location = new System.Drawing.Point(0, 389);
			this.myBatchStatusBar.Name = "myBatchStatusBar";
			this.myBatchStatusBar.ShowPanels = true;
			this.myBatchStatusBar.Size = new System.Drawing.Size(568, 24);
			this.myBatchStatusBar.SizingGrip = false;
			this.myBatchStatusBar.TabIndex = 20;
			// 
			// BatchLMDForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 413);
			this.Controls.Add(this.myBatchStatusBar);
			this.Controls.Add(this.myRightPanel);
			this.Controls.Add(this.myLeftPanel);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(576, 440);
			this.Name = "BatchLMDForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Batch LMD";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BatchLMDFormClosing);
			this.Load += new System.EventHandler(this.BatchLMDForm_Load);
			this.myLeftPanel.ResumeLayout(false);
			this.myRightPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Event handler for load event of the form.
		/// </summary>
		private void BatchLMDForm_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Close this form.
		/// </summary>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// returns true if the user chose an event to export.
		/// </summary>
		private bool NodeSelected() 
		{
			// Looks at top-level nodes and their direct children only, which covers the two levels
			// this form builds.
			foreach (TreeNode node in myDataListTreeView.Nodes)
			{
				if (node.Checked) 
				{
					return true;
				}
				foreach (TreeNode childNode in node.Nodes) 
				{
					if (childNode.Checked) 
					{
						return true;
					}
				}
			}
			return false;					
		}

		/// <summary>
		/// Check child and parent notes for status.
		/// </summary>
		private void DataListTreeViewAfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//don't change the status of parent or child
			if (myChangingAfterClick) 
			{
				return;
			}

			// The check has already changed when AfterCheck runs. For a child node clicked by the
			// user, the check is set back to its old value. Setting Checked raises AfterCheck
			// again, and myChangingAfterClick makes that nested call return.
			if (e.Node.Parent != null)
			{
				//don't change the value of parent's, if its a child node
				if (!mySettingChildNodes)
				{
					// after the click control will change the check so 
					// in this case we have to change it back for child nodes
					myChangingAfterClick = true;
					e.Node.Checked = !e.Node.Checked;
					myChangingAfterClick = false;
				}
			}
			else
			{
				// now we change the values of the child nodes for parent node
				mySettingChildNodes = true;
				// A top-level node's new state is copied to every child. mySettingChildNodes stops
				// the child branch above from reverting these assignments.
				foreach(TreeNode childNode in e.Node.Nodes)
					childNode.Checked = e.Node.Checked;					
				mySettingChildNodes = false;
			}
			CheckExportButtonStatus();
		}

		/// <summary>
		/// Event handler for clicking the export button.
		/// </summary>
		private void exportButton_Click(object sender, System.EventArgs e)
		{
			// Indexes SelectedFiles in step with the foreach over mySelectedSamples.
			int i = 0;
			String errors = "";
			// Update the progress
			myBatchStatusBar.SetProgressMinimum(0);
			// The bar advances once per sample, so its maximum is the file count.
			myBatchStatusBar.SetProgressMaximum(myInputFilesListControl.SelectedFiles.Count);
			myBatchStatusBar.BeginExport();
			foreach (Sample currSample in mySelectedSamples) 
			{
				foreach (TreeNode node in myDataListTreeView.Nodes) 
				{
					if (node.Checked) 
					{
						// Each checked base name becomes a Datalist from the node text, the
						// current file's name and that sample's event groups for the name.
						Datalist list = new Datalist(node.Text,
							(string)myInputFilesListControl.SelectedFiles[i],
							currSample.GetEventGroups(node.Text));
						try 
						{
							// Each write is wrapped on its own, so one failing file or group does
							// not stop the remaining ones.
							new LMDWriter(list, myInputFilesListControl.OutputPath, myCheckBoxAutoScale.Checked,
								myScaleBits);
						} 
						catch (System.Exception exc) 
						{
							// Messages are joined one per line and shown together after all
							// samples are done.
							errors += exc.Message + "\n";
						}				
					}
				}
				myBatchStatusBar.IncrementProgress((string) myInputFilesListControl.SelectedFiles[i]);
				i++;
			}
			if (errors.Length > 0) 
			{
				MessageBox.Show("Operation complete with the following errors: \n" + 
					errors, Application.ProductName);
			} 
			else 
			{
				MessageBox.Show("Operation complete", Application.ProductName);
			}
			// Runs only after the message box is dismissed, because MessageBox.Show blocks until
			// then.
			myBatchStatusBar.EndExport();
		}

		/// <summary>
		/// Event handler for checking the state of the checkbox.
		/// </summary>
		private void CheckBoxAutoScaleCheckedChanged(object sender, System.EventArgs e)
		{
			// The scale list is usable only while Auto Scale is checked.
			myComboBoxScale.Enabled = myCheckBoxAutoScale.Checked;
			if (myComboBoxScale.Enabled) 
			{
				// Setting the index also raises ComboBoxScaleSelectedIndexChanged, which parses
				// the same item.
				myComboBoxScale.SelectedIndex = 0;
				string stringValue = myComboBoxScale.SelectedItem.ToString();
				// Takes the two characters after "(". For example, "WinList 5.0 (20 bits)" gives
				// "20", so myScaleBits becomes 20.
				string bits = stringValue.Substring(stringValue.IndexOf("(") + 1, 2);
				myScaleBits = Int32.Parse(bits, CultureInfo.CurrentCulture);
			} 
			else 
			{
				// Setting the index to -1 also raises the index-changed handler, which ignores
				// negative indexes. myScaleBits is reset here instead.
				myComboBoxScale.SelectedIndex = -1;
				myScaleBits = 0;
			}
		}

		/// <summary>
		/// Takes the scale's bits from the chosen item, with the same parse as the check box.
		/// </summary>
		private void ComboBoxScaleSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A negative index means no item is chosen, so the last parsed bit count is kept.
			if (myComboBoxScale.SelectedIndex >= 0)
			{
				string stringValue = myComboBoxScale.SelectedItem.ToString();
				string bits = stringValue.Substring(stringValue.IndexOf("(") + 1, 2);
				myScaleBits = Int32.Parse(bits, CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// when files have been added to the list
		/// </summary>
		/// <param name="theSender"></param>
		/// <param name="theFilesListBoxCount"></param>
		public void OnFilesListBoxCountChanged(Object theSender, int theFilesListBoxCount)
		{
			// PopulateDataListTree fills the tree only when it is empty, so both lists are cleared
			// first to force a full rebuild.
			mySelectedSamples.Clear();
			myDataListTreeView.Nodes.Clear();

			myInputFilesCount = theFilesListBoxCount;
			PopulateDataListTree(myInputFilesListControl.SelectedFiles);				
			CheckExportButtonStatus();
		}

		/// <summary>
		///	Open a file on double click. 
		/// </summary>
		private void OnFileDoubleClicked(Object theSender, string theFilename)
		{
			// Assumes this form is an MDI child of MainForm, which opens the double-clicked file.
			MainForm main = (MainForm)this.MdiParent;			
			main.OpenFile(theFilename);				
		}

		/// <summary>
		/// called when the output location has changed.
		/// </summary>
		private void OnOutputLocationChanged(Object theSender, string theOutputLocation)
		{
			CheckExportButtonStatus();
		}

		private void EventGroupsLabelClick(object sender, System.EventArgs e)
		{
		
		}

		private void BatchLMDFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FormClosingEventArgs formClosingEventArgs = new FormClosingEventArgs("");
			// Forwards the Closing notification to subscribers of this form's own FormClosing
			// event.
			this.FormClosing(this, formClosingEventArgs);			
		}
	}
}
