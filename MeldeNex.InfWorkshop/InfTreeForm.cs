/*
 * Shows one loaded sample as a tree of its HDR, INF and DAT parts and opens viewers and editors
 * from that tree. ReadFile builds a Sample from the file name and XmlParser, then PopulateTree
 * makes the top-level nodes and fills each part with record, field and event-group nodes. Each
 * node's Tag holds its position in the Sample: "recordIndex,fieldIndex" for records and fields,
 * and a bare int for event groups. The mouse handlers read these tags to choose what to show:
 * selection raises NodeSelected, right click opens a property editor, and double click opens grid
 * or chart child windows in the MDI parent. After an edit is accepted, the whole file is read
 * again and the tree is rebuilt.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfFiles.XmlParsing;
using MeldeNex.InfWorkshop.FieldPropertyEditors;

////////////////////////////////////////////////////////////////////
///
/// This handles all the events from the tree
///
////////////////////////////////////////////////////////////////////
namespace MeldeNex.InfWorkshop
{
    public class InfTreeForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// The three file descriptors are the texts of the top-level nodes. The handlers tell what
        /// kind a node is by testing its parent's text against them, so changing one changes how
        /// selections are classified.
        /// </summary>
        private const string InfFileTreeDescriptor = "INF File";
        private const string DatFileTreeDescriptor = "DAT File";
        private const string HdrFileTreeDescriptor = "HDR File";
        private const string RecordDescriptor = "";
        private const string EventGroupDescriptor = "Event Group: ";
        private const string HelpFile = "InfWorkshop.chm";
        private const string SelectedHdrDescription = "HDR File:";
        private const string BadCRCError = "Bad CRC";
        private const string BadFieldsError = "Bad Field";
        /// <summary>
        /// FindNodeByText matches this text exactly. A record 14 node whose text already has a CRC,
        /// undefined or bad-field note appended is therefore not found.
        /// </summary>
        private const string Record14Description = "Record 14";
        /// <summary>
        /// Marks bad files, records and fields. TreeViewMouseDown also compares a node's ForeColor
        /// with this colour to decide whether to show a record error. Gray undefined records do not
        /// match.
        /// </summary>
        private static System.Drawing.Color ErrorColor = System.Drawing.Color.Red;
        private System.Windows.Forms.TreeView myTreeView;
        /// <summary>
        /// Holds the parsed sample. Every record and field index stored in a node tag is an index
        /// into this object, and each ReadFile replaces it.
        /// </summary>
        private Sample mySample = null;
        private string myFilename = "";
        private XmlParser myXmlParser = null;
        /// <summary>
        /// These three are set by PopulateFileNodes only when the sample has that file part. The
        /// later Populate methods add children to them and append error text to them.
        /// </summary>
        private System.Windows.Forms.TreeNode myDatFileNode = null;
        private System.Windows.Forms.TreeNode myInfFileNode = null;
        private System.Windows.Forms.TreeNode myHdrFileNode = null;
        /// <summary>
        /// Backing delegates for the two custom events below. They are invoked directly by
        /// TreeViewAfterSelect and InfTreeFormClosing.
        /// </summary>
        private NodeSelectedEventHandler myNodeSelectedHandler;
        private FormClosingEventHandler myFormClosingHandler;
        private System.Windows.Forms.HelpProvider myHelpProvider;
        private System.Windows.Forms.ToolTip myToolTip;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The main constructor for the window
        /// </summary>
        /// <param name="theFileName">The name of the file associated with this window</param>
        /// <param name="theXmlParser">Contains the text from the xml definition file (Inf.xml)</param>
        public InfTreeForm(string theFileName, XmlParser theXmlParser)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The window title is the directory plus the file name without its extension, e.g.
            // C:\data\run1.inf gives C:\data\run1. Child window titles start with this text, so
            // FindAndActivateForm depends on it.
            this.Text = System.IO.Path.GetDirectoryName(theFileName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(theFileName);
            myFilename = theFileName;
            myXmlParser = theXmlParser;
            // Loading happens in the constructor, so the tree is filled before the form is first
            // shown.
            ReadFile(theFileName, theXmlParser);
        }

        /// <summary>
        /// Accessors marked Synchronized lock on this instance while a handler is added or removed.
        /// Every selection in the tree raises this event with the record and field indices worked
        /// out in TreeViewAfterSelect.
        /// </summary>
        public event NodeSelectedEventHandler NodeSelected
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                myNodeSelectedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                myNodeSelectedHandler -= value;
            }
        }
        /// <summary>
        /// Raised from the form's Closing handler with the loaded file name, so a listener can tell
        /// which file's window is closing.
        /// </summary>
        public event FormClosingEventHandler FormClosing
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                myFormClosingHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                myFormClosingHandler -= value;
            }
        }
        /// <summary>
        /// This gets the name of the file loaded
        /// </summary>
        public string Filename
        {
            get
            {
                // Set once in the constructor and reused by the reload after an edit.
                return myFilename;
            }
        }
        /// <summary>
        /// This takes the name of the file to open.
        /// </summary>
        /// <param name="theFileName">The name of the file to open</param>
        private void ReadFile(string theFileName, XmlParser theXmlParser)
        {
            // If the Sample cannot be built, the error is shown and the method returns before
            // PopulateTree. mySample and the existing tree stay as they were, which on the first
            // load means mySample is still null.
            try
            {
                mySample = new Sample(theFileName, theXmlParser);
            }
            catch (Exception ex)
            {
                MessageBox.Show("new Sample " + ex.Message + " " + ex.StackTrace, Application.ProductName);
                return;
            }

            // Tree building is guarded apart from loading, so a fault while building still leaves
            // the new Sample in mySample.
            try
            {
                PopulateTree();
            }
            catch (Exception ex)
            {
                MessageBox.Show("PopulateTree " + ex.Message + " " + ex.StackTrace, Application.ProductName);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components created by the designer are released here. The Sample holds
            // no entry in components.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.myTreeView = new System.Windows.Forms.TreeView();
            this.myHelpProvider = new System.Windows.Forms.HelpProvider();
            this.myToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // myTreeView
            // 
            this.myTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myHelpProvider.SetHelpKeyword(this.myTreeView, "ViewInfDatHdrFiles/View_Inf_Dat_Hdr_Files.htm");
            this.myHelpProvider.SetHelpNavigator(this.myTreeView, System.Windows.Forms.HelpNavigator.Topic);
            this.myHelpProvider.SetHelpString(this.myTreeView, "Expand the InfFile to view each record; expand each recod to view each field. Doub" +
                    "le click the array field to view the data. \n Expand the DatFile to view each e" +
                    "vent group. Double click event group to view the data. Expand the HdrFile to vie" +
                    "w each field.");
            this.myTreeView.ImageIndex = -1;
            this.myTreeView.Location = new System.Drawing.Point(0, 0);
            this.myTreeView.Name = "myTreeView";
            this.myTreeView.SelectedImageIndex = -1;
            this.myHelpProvider.SetShowHelp(this.myTreeView, true);
            this.myTreeView.Size = new System.Drawing.Size(208, 525);
            this.myTreeView.TabIndex = 0;
            this.myToolTip.SetToolTip(this.myTreeView, "View Inf Dat Hdr files");
            this.myTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TreeViewMouseDown);
            this.myTreeView.DoubleClick += new System.EventHandler(this.TreeViewDoubleClick);
            this.myTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewAfterSelect);
            // 
            // myHelpProvider
            // 
            this.myHelpProvider.HelpNamespace = HelpFile;
            // 
            // InfTreeForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(208, 525);
            this.Controls.Add(this.myTreeView);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InfTreeForm";
            this.Text = "InfTreeForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.InfTreeFormClosing);
            this.ResumeLayout(false);

        }
        #endregion

        #region private

        /// <summary>
        /// Tag string of the last node pressed with the mouse. After an edit reloads the file, it
        /// is used to select the same record or field again in the rebuilt tree.
        /// </summary>
        private string mySelectedNodeID = "";

        /// <summary>
        /// This function takes the file read by the Sample
        /// and makes the tree in the tree window.
        /// </summary>
        private void PopulateTree()
        {
            // Cleared again inside PopulateFileNodes. Both calls leave the view empty before any
            // node is added.
            myTreeView.Nodes.Clear();
            // get HDR, INF, DAT files
            PopulateFileNodes();

            // INF nodes are built before DAT nodes because PopulateDatFileNodes searches the tree
            // for the record 14 node to relabel it. If DAT came first, that node would not exist
            // yet.
            if (mySample.HasInfFile == true)
            {
                PopulateInfFileNodes();
            }
            if (mySample.HasHdrFile == true)
            {
                PopulateHdrFileNodes();
            }
            if (mySample.HasDatFile == true)
            {
                PopulateDatFileNodes();
            }
        }
        /// <summary>
        /// Top-level nodes are added in the order HDR, INF, DAT, and only for the parts the sample
        /// has. That order is also the search order used by FindNodeByText and FindNodeByTag.
        /// </summary>
        private void PopulateFileNodes()
        {
            myTreeView.Nodes.Clear();

            if (mySample.HasHdrFile == true)
            {
                myHdrFileNode = new System.Windows.Forms.TreeNode(HdrFileTreeDescriptor);
                myTreeView.Nodes.Add(myHdrFileNode);
            }

            if (mySample.HasInfFile == true)
            {
                myInfFileNode = new System.Windows.Forms.TreeNode(InfFileTreeDescriptor);
                myTreeView.Nodes.Add(myInfFileNode);
            }

            if (mySample.HasDatFile == true)
            {
                myDatFileNode = new System.Windows.Forms.TreeNode(DatFileTreeDescriptor);
                myTreeView.Nodes.Add(myDatFileNode);
            }
        }

        private void PopulateHdrFileNodes()
        {
            // HDR fields are tagged with HdrAssociatedRecordNumber as their record index, so their
            // tags have the same comma form as INF fields.
            ArrayList fieldDescriptions = mySample.GetHdrFieldDescriptions();
            ArrayList fieldStatuses = mySample.GetHdrFieldStatuses();
            PopulateFieldNodes(myHdrFileNode, mySample.HdrAssociatedRecordNumber, fieldDescriptions, fieldStatuses);
            // The bad-file note is appended after the descriptor. That is why the handlers test
            // HDR parents with StartsWith or IndexOf rather than with equality.
            if (mySample.HdrFileIsBad)
            {
                myHdrFileNode.Text += " (Bad File)";
                myHdrFileNode.ForeColor = ErrorColor;
            }
        }
        private void PopulateInfFileNodes()
        {
            // Collects the names of records with a bad CRC or undefined status, for the summary
            // appended to the INF node text.
            ArrayList badRecords = new ArrayList();
            ArrayList recordNumbers = mySample.RecordNumbers;
            int index = 0;
            // index is the record's position in RecordNumbers, not its number. For example,
            // RecordNumbers [3, 14] gives "Record 3" tagged "0,-1" and "Record 14" tagged "1,-1".
            foreach (int recordNumber in recordNumbers)
            {
                System.Windows.Forms.TreeNode recordNode = new System.Windows.Forms.TreeNode("Record " + recordNumber);
                // A field index of -1 in the tag tells the mouse handlers that a record node, not
                // a field, was clicked.
                recordNode.Tag = index.ToString() + ",-1";
                // A CRC failure is checked first. The undefined status is only looked at for
                // records whose CRC passed, so one record gets at most one of the two notes.
                if (mySample.GetInfRecordCRCStatus(index) == false)
                {
                    recordNode.ForeColor = ErrorColor;
                    recordNode.Text += " Bad CRC";
                    myInfFileNode.ForeColor = ErrorColor;
                    badRecords.Add(mySample.GetInfRecordName(index));
                }
                else
                {
                    // undefined records are marked in gray
                    bool recIsUndefined = mySample.GetInfRecordUndefinedStatus(index);
                    if (recIsUndefined == true)
                    {
                        // Undefined records are gray rather than ErrorColor. A right click on them
                        // therefore shows no record error, yet they still turn the INF node red.
                        recordNode.ForeColor = System.Drawing.Color.Gray;
                        recordNode.Text += " Undefined record";
                        myInfFileNode.ForeColor = ErrorColor;
                        badRecords.Add(mySample.GetInfRecordName(index));  // show the user which records are bad
                    }
                }


                myInfFileNode.Nodes.Add(recordNode);
                ArrayList fieldDescriptions = mySample.GetInfFieldDescriptions(index);
                ArrayList fieldStatuses = mySample.GetInfFieldStatuses(index);
                // Field nodes are added under the record node after it has been attached to the
                // INF node, so theParentNode.Parent in PopulateFieldNodes is the INF node.
                PopulateFieldNodes(recordNode, index, fieldDescriptions, fieldStatuses);
                index++;
            }
            if (badRecords.Count > 0)
            {
                // Builds " Bad Records ( A, B," and then swaps the last comma for " )". For names
                // A and B the result is " Bad Records ( A, B )". The INF text then no longer
                // equals its descriptor, so TreeViewAfterSelect compares only its prefix.
                myInfFileNode.Text += " Bad Records (";
                foreach (string theBadRecord in badRecords)
                {
                    myInfFileNode.Text += " " + theBadRecord + ",";
                }
                myInfFileNode.Text = myInfFileNode.Text.Substring(0, myInfFileNode.Text.Length - 1) + " )";
            }
        }
        private void PopulateFieldNodes(System.Windows.Forms.TreeNode theParentNode, int theRecordIndex, ArrayList theFieldDescriptions, ArrayList theFieldStatuses)
        {
            ArrayList badFields = new ArrayList();
            ArrayList badRecordsForColoring = new ArrayList();
            // One node is made per description, and theFieldStatuses is read at the same index.
            // Both lists must have the same count.
            for (int fieldIndex = 0; fieldIndex < theFieldDescriptions.Count; ++fieldIndex)
            {
                System.Windows.Forms.TreeNode fieldNode = null;

                fieldNode = new System.Windows.Forms.TreeNode((string)theFieldDescriptions[fieldIndex]);
                // The tag is "recordIndex,fieldIndex", e.g. "1,4". GetRecordAndFieldIndices parses
                // it back with the same culture.
                fieldNode.Tag = theRecordIndex.ToString(System.Globalization.CultureInfo.CurrentCulture) + "," + fieldIndex.ToString(System.Globalization.CultureInfo.CurrentCulture);
                // A true status means the field is bad. The field, its record node and the
                // record's parent are all turned red, and the error text is appended to the field
                // label.
                if ((bool)theFieldStatuses[fieldIndex] == true)
                {
                    fieldNode.ForeColor = ErrorColor;
                    theParentNode.ForeColor = ErrorColor;
                    theParentNode.Parent.ForeColor = ErrorColor;
                    fieldNode.Text += " " + mySample.GetInfFieldErrorDescription(theRecordIndex, fieldIndex);

                    badFields.Add(mySample.GetInfField(theRecordIndex, fieldIndex).Name);
                }
                theParentNode.Nodes.Add(fieldNode);
                // The record name is the same for every field of one call, so after de-duplication
                // this list holds at most one name.
                string recordName = mySample.GetInfRecordName(theRecordIndex);
                if (badRecordsForColoring.Contains(recordName) == false)
                {
                    badRecordsForColoring.Add(recordName);
                }
            }

            if (badFields.Count > 0)
            {
                // For a record named R with bad fields a and b, the parent text gains " Bad Field
                // ( a, b )". badRecordsBuildString becomes "R ," and loses its last two
                // characters, so the INF node gains " Bad Records (R)". Each record with bad
                // fields appends its own group.
                theParentNode.Text += " Bad Field (";
                foreach (string theBadField in badFields)
                {
                    theParentNode.Text += " " + theBadField + ",";
                }
                theParentNode.Text = theParentNode.Text.Substring(0, theParentNode.Text.Length - 1) + " )";
                string badRecordsBuildString = "";
                foreach (string badRecordCandidate in badRecordsForColoring)
                {
                    badRecordsBuildString = badRecordsBuildString + badRecordCandidate + " ,";
                }
                badRecordsBuildString = badRecordsBuildString.Remove(badRecordsBuildString.Length - 2, 2);
                myInfFileNode.Text += " Bad Records (" + badRecordsBuildString + ")";
            }
        }
        private void PopulateDatFileNodes()
        {
            // A non-empty DatErrorDescription is appended to the DAT node and turns it red. Event
            // groups are still listed below it.
            if (mySample.DatErrorDescription.Length > 0)
            {
                myDatFileNode.Text += " " + mySample.DatErrorDescription;
                myDatFileNode.ForeColor = ErrorColor;
            }
            ArrayList eventGroupDescriptions = mySample.EventGroupDescriptions;
            for (int index = 0; index < eventGroupDescriptions.Count; ++index)
            {
                System.Windows.Forms.TreeNode eventGroupNode = new System.Windows.Forms.TreeNode(EventGroupDescriptor + eventGroupDescriptions[index]);
                // Event groups carry a bare int tag with no comma. TreeViewDoubleClick sends such
                // tags to CreateAndShowEventGroupWindow.
                eventGroupNode.Tag = index;
                myDatFileNode.Nodes.Add(eventGroupNode);

                // while we are here update rec 14 to reflect the event group's corrosponding descriptor
                System.Windows.Forms.TreeNode rec14Node = FindNodeByText(myTreeView.Nodes, Record14Description);
                if (rec14Node != null)
                {
                    rec14Node.Text = Record14Description + ": " + (string)eventGroupDescriptions[index];
                }
            }
        }

        /// <summary>
        /// Recursively search for tree node with text of theText.
        /// </summary>
        /// <param name="theNodes">The node collection to search</param>
        /// <param name="theText">The text to search for</param>
        /// <returns></returns>
        private System.Windows.Forms.TreeNode FindNodeByText(TreeNodeCollection theNodes, string theText)
        {
            // Depth-first, pre-order search. A node is tested before its children, and the first
            // match in tree order is returned. Returns null if nothing matches.
            for (int index = 0; index < theNodes.Count; ++index)
            {
                System.Windows.Forms.TreeNode theNode = theNodes[index];
                if (theText.Equals(theNode.Text) == true)
                {
                    return theNode;
                }
                else
                {
                    if (theNode.Nodes.Count > 0)
                    {
                        System.Windows.Forms.TreeNode foundNode = FindNodeByText(theNode.Nodes, theText);
                        if (foundNode != null)
                        {
                            return foundNode;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The node in the tree has been selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The index properties are set to -1 in every branch except the HDR one, which leaves
            // RecordIndex at whatever NodeSelectedEventArgs gives it.
            NodeSelectedEventArgs selectedArgs = new NodeSelectedEventArgs();

            // Top-level file nodes have no parent and are reported with both indices at -1.
            if (e.Node.Parent != null)
            {
                // if the selected node's parent has this description then we are looking at an inf record
                if (e.Node.Parent.Text.Substring(0, InfFileTreeDescriptor.Length).Equals(InfFileTreeDescriptor) == true)
                {
                    // For a record node, its position among the INF node's children equals the
                    // index used in its tag, because records are added in RecordNumbers order.
                    selectedArgs.RecordIndex = e.Node.Index;
                    selectedArgs.FieldIndex = -1;
                    selectedArgs.FieldDescription = "";
                    selectedArgs.RecordDescription = mySample.GetInfRecordDescription(selectedArgs.RecordIndex);
                }
                // if the selected node's parent has this description then we are looking at a event group
                else if (e.Node.Parent.Text == DatFileTreeDescriptor)
                {
                    selectedArgs.RecordIndex = -1;
                    selectedArgs.FieldIndex = -1;
                }
                // if the selected node's parent contains this description then we are looking at a field
                else if (e.Node.Parent.Text.IndexOf("Record") != -1)
                {
                    selectedArgs.RecordIndex = e.Node.Parent.Index;
                    selectedArgs.FieldIndex = e.Node.Index;
                    selectedArgs.RecordDescription = mySample.GetInfRecordDescription(selectedArgs.RecordIndex);
                    // if the selected node's parent contains this description then we are looking at an unknown inf
                    if (e.Node.Parent.Text.IndexOf("Record -") == -1)
                    {
                        selectedArgs.FieldDescription = myXmlParser.GetParseDescription(mySample.GetInfRecordName(selectedArgs.RecordIndex), selectedArgs.FieldIndex);
                    }
                    else
                    {
                        selectedArgs.FieldDescription = mySample.GetInfFieldDescription(selectedArgs.RecordIndex, selectedArgs.FieldIndex);
                    }
                }
                // if the selected node's parent contains this description then we are looking at a hdr field
                else if (e.Node.Parent.Text.IndexOf(HdrFileTreeDescriptor) != -1)
                {
                    selectedArgs.FieldIndex = e.Node.Index;
                    // HDR field descriptions are looked up in the XML definition under the record
                    // name "14" with the node's position as field index.
                    selectedArgs.FieldDescription = myXmlParser.GetParseDescription("14", selectedArgs.FieldIndex);
                    selectedArgs.RecordDescription = SelectedHdrDescription;
                }
                else
                {
                    selectedArgs.RecordIndex = -1;
                    selectedArgs.FieldIndex = -1;
                }
            }
            else
            {
                selectedArgs.RecordIndex = -1;
                selectedArgs.FieldIndex = -1;
            }
            // NodeSelected is raised for every selection, including ones made in code such as the
            // reselect after an edit reload.
            myNodeSelectedHandler(this, selectedArgs);
        }

        /// <summary>
        /// Use the right mouse button to bring up a menu of options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The node under the pointer is selected on any button, so a right click also moves
            // the selection and raises NodeSelected before the menu logic runs.
            myTreeView.SelectedNode = myTreeView.GetNodeAt(e.X, e.Y);
            string tagValue = "";
            // With no node under the pointer, or a node without a Tag, the exception is swallowed
            // and tagValue stays empty. Event-group tags are ints, so the string cast fails after
            // tagValue is set, and mySelectedNodeID keeps its earlier value.
            try
            {
                tagValue = myTreeView.SelectedNode.Tag.ToString();
                mySelectedNodeID = (string)myTreeView.SelectedNode.Tag;
            }
            catch
            {
            }
            // do this if it's a right mouse click on an Inf field
            if (
                  (
                    (e.Button == System.Windows.Forms.MouseButtons.Right) &&
                    (tagValue.IndexOf(',') != -1)
                  )
               )
            {
                int recordIndex = -1;
                int fieldIndex = -1;
                GetRecordAndFieldIndices(tagValue, out recordIndex, out fieldIndex);
                // HDR fields carry a comma tag too, but they are not edited here. A bad HDR
                // file's node text goes on after the descriptor.
                if (myTreeView.SelectedNode.Parent.Text.StartsWith(HdrFileTreeDescriptor, StringComparison.Ordinal) == true)
                {
                    return;
                }
                // A field index above -1 means a field node. A record node's tag ends in -1 and
                // goes to the else branch, which shows the record error.
                if (fieldIndex > -1)
                {
                    // if it is a bad field then show the clicked bad field error description
                    // do not show context menu for bad fields
                    if (mySample.GetFieldStatus(recordIndex, fieldIndex) == true)
                    {
                        return;
                    }
                    PropertyForm propertyForm = null;
                    // The editor wrapper is chosen by the field value's runtime type name. Any
                    // type not listed, arrays included, falls to the raw Wrapper editor.
                    switch (mySample.GetFieldValueTypeAsString(recordIndex, fieldIndex))
                    {
                        case "System.Int16":
                            Int16Value theFieldInt16Value = new Int16Value(mySample, recordIndex, fieldIndex);
                            propertyForm = new PropertyForm(theFieldInt16Value, mySample, recordIndex, fieldIndex);
                            break;
                        case "System.Int32":
                            Int32Value theFieldInt32Value = new Int32Value(mySample, recordIndex, fieldIndex);
                            propertyForm = new PropertyForm(theFieldInt32Value, mySample, recordIndex, fieldIndex);
                            break;
                        case "System.String":
                            StringValue theFieldStringValue = new StringValue(mySample, recordIndex, fieldIndex);
                            propertyForm = new PropertyForm(theFieldStringValue, mySample, recordIndex, fieldIndex);
                            break;
                        case "System.Byte":
                            ByteValue theFieldByteValue = new ByteValue(mySample, recordIndex, fieldIndex);
                            propertyForm = new PropertyForm(theFieldByteValue, mySample, recordIndex, fieldIndex);
                            break;
                        case "System.Single":
                            SingleValue theFieldSingleValue = new SingleValue(mySample, recordIndex, fieldIndex);
                            propertyForm = new PropertyForm(theFieldSingleValue, mySample, recordIndex, fieldIndex);
                            break;
                        default:
                            Wrapper rawByteValue = new Wrapper(mySample, recordIndex, fieldIndex);
                            propertyForm = new PropertyForm(rawByteValue, mySample, recordIndex, fieldIndex);
                            break;
                    }
                    if (propertyForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Accepting the dialog reloads the whole file from disk and rebuilds every
                        // node. The old node references are no longer valid, so the selection is
                        // found again by its tag string.
                        ReadFile(myFilename, myXmlParser);
                        myTreeView.SelectedNode = FindNodeByTag(myTreeView.Nodes, mySelectedNodeID);
                    }
                }
                else  // user right clicked on a record, show record error if any
                {
                    // Only red record nodes (bad CRC, or bad fields in them) are checked, and the
                    // message is shown only when the Sample returns a non-empty description.
                    if (myTreeView.SelectedNode.ForeColor == ErrorColor)
                    {
                        string recordError = mySample.GetInfRecordErrorDescription(recordIndex);
                        if (recordError.Length > 0)
                        {
                            System.Windows.Forms.MessageBox.Show(recordError, Application.ProductName);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Recursively search for tree node with tag of theItemID.
        /// </summary>
        /// <param name="theNodes">The node collection to search</param>
        /// <param name="theItemID">the item id to find</param>
        /// <returns></returns>
        private System.Windows.Forms.TreeNode FindNodeByTag(System.Windows.Forms.TreeNodeCollection theNodes, string theItemID)
        {
            // Same pre-order search as FindNodeByText, but on Tag. HDR fields come first in the
            // tree, so if an HDR tag equals an INF field tag, the HDR node is returned.
            for (int index = 0; index < theNodes.Count; ++index)
            {
                System.Windows.Forms.TreeNode theNode = theNodes[index];
                // Top-level nodes have a null Tag, which casts to a null string and does not equal
                // the ID.
                if (theItemID.Equals((string)theNode.Tag) == true)
                {
                    return theNode;
                }
                else
                {
                    if (theNode.Nodes.Count > 0)
                    {
                        System.Windows.Forms.TreeNode foundNode = FindNodeByTag(theNode.Nodes, theItemID);
                        if (foundNode != null)
                        {
                            return foundNode;
                        }
                    }
                }
            }
            return null;
        }
        private void GetRecordAndFieldIndices(string theValue, out int theRecordIndex, out int theFieldIndex)
        {
            // Both outputs stay -1 when the text has no comma. With "3,-1" the result is record 3
            // and field -1. Parts after the second one are ignored.
            theRecordIndex = -1;
            theFieldIndex = -1;
            if (theValue.IndexOf(',') != -1)
            {
                char[] sep = { ',' };
                string[] results = theValue.Split(sep);
                theRecordIndex = int.Parse(results[0], System.Globalization.CultureInfo.CurrentCulture);
                theFieldIndex = int.Parse(results[1], System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Double clicking brings up any arrays
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewDoubleClick(object sender, System.EventArgs e)
        {
            string tagValue = "";
            // A double click with no selection or an untagged node leaves tagValue empty, and
            // nothing opens.
            try
            {
                tagValue = myTreeView.SelectedNode.Tag.ToString();
            }
            catch
            {
            }
            if (tagValue.IndexOf(',') != -1)
            {
                int recordIndex = -1;
                int fieldIndex = -1;
                GetRecordAndFieldIndices(tagValue, out recordIndex, out fieldIndex);
                // if a Hdr record was double clicked
                if (myTreeView.SelectedNode.Parent.Text.StartsWith(HdrFileTreeDescriptor, StringComparison.Ordinal) == true)
                {
                    Field field = mySample.GetHdrField(fieldIndex);
                    // Variable names and values are shown together as one two-column grid,
                    // whichever of the pair was clicked. The partner is found by its fixed field
                    // name.
                    if ((field.IsEventGroupsVariableNames == true) || (field.IsEventGroupsVariableValues == true))
                    {
                        // there are two ways to get here
                        // 1 clicking on the Variable_names then Variable_values must be found by name
                        // 2 clicking on the Variable_values then Variable_names must be found by name
                        MeldeNex.InfFiles.Core.Field theVariableValuesField = null;
                        MeldeNex.InfFiles.Core.Field theVariableNamesField = null;

                        if (field.IsEventGroupsVariableValues == true)
                        {
                            theVariableValuesField = field;
                            theVariableNamesField = mySample.GetHdrField("Variable_names");
                        }
                        else
                        {
                            theVariableNamesField = field;
                            theVariableValuesField = mySample.GetHdrField("Variable_values");
                        }
                        CreateAndShowPairedFieldWindow(theVariableNamesField, theVariableValuesField, "HDR");
                    }
                    else
                    {
                        CreateAndShowFieldWindow(mySample.GetHdrField(fieldIndex), "HDR");
                    }
                }
                // if an Inf record was selected
                else if (fieldIndex > -1)
                {
                    Field field = mySample.GetInfField(recordIndex, fieldIndex);
                    if ((field.IsEventGroupsVariableNames == true) || (field.IsEventGroupsVariableValues == true))
                    {
                        // there are two ways to get here
                        // 1 clicking on the Variable_names then Variable_values must be found by name
                        // 2 clicking on the Variable_values then Variable_names must be found by name
                        MeldeNex.InfFiles.Core.Field theVariableValuesField = null;
                        MeldeNex.InfFiles.Core.Field theVariableNamesField = null;

                        if (field.IsEventGroupsVariableValues == true)
                        {
                            theVariableValuesField = field;
                            theVariableNamesField = mySample.GetInfField(recordIndex, "Variable_names");
                        }
                        else
                        {
                            theVariableNamesField = field;
                            theVariableValuesField = mySample.GetInfField(recordIndex, "Variable_values");
                        }
                        CreateAndShowPairedFieldWindow(theVariableNamesField, theVariableValuesField, mySample.GetInfRecordName(recordIndex));
                    }
                    else
                    {
                        CreateAndShowFieldWindow(field, mySample.GetInfRecordName(recordIndex));
                    }
                }
            }
            else if (tagValue.Length > 0) // show associated event group record.
            {
                CreateAndShowEventGroupWindow(tagValue);
            }
        }
        /// <summary>
        /// Compares exact window titles among the MDI parent's children, activates the first match
        /// and returns true. This keeps a second double click from opening a duplicate viewer, and
        /// it needs MdiParent to be set.
        /// </summary>
        private bool FindAndActivateForm(string theTitleToFind)
        {
            bool returnBool = false;
            // loop for window windows with the same title
            foreach (System.Windows.Forms.Form theChild in this.MdiParent.MdiChildren)
            {
                if (theChild.Text.Equals(theTitleToFind) == true)
                {
                    theChild.Activate();
                    returnBool = true;
                    return returnBool;
                }
            }
            return returnBool;
        }
        private void CreateAndShowEventGroupWindow(string theTagValue)
        {
            int eventGroupIndex = -1;
            try
            {
                // If parsing fails, the message is shown and eventGroupIndex stays -1 for the
                // calls below.
                eventGroupIndex = int.Parse(theTagValue, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch
            {
                MessageBox.Show("Parse eventGroupIndex failed [" + theTagValue + "]", Application.ProductName);
            }
            // The lookup title is the string given to the new form plus " data view". An existing
            // child is reused only if its Text has exactly that form.
            string title = this.Text + " " + mySample.GetEventGroupBaseName(eventGroupIndex) + " data view";
            if (FindAndActivateForm(title) == true)
            {
                return;
            }
            double[][] data = mySample.GetEventGroupDataAsDoubles(eventGroupIndex);
            ArrayList columnHeaders = new ArrayList();
            // The first column header is "Count", followed by each parameter name that is not
            // blank after trimming. Blank parameters add no column.
            columnHeaders.Add("Count");

            ArrayList parameters = mySample.GetEventGroupParameters(eventGroupIndex);
            // add the headers
            for (int index = 0; index < parameters.Count; index++)
            {
                if (((string)parameters[index]).Trim().Length > 0)
                {
                    columnHeaders.Add((string)parameters[index]);
                }
            }

            string asString = this.Text + " " + mySample.GetEventGroupBaseName(eventGroupIndex);

            // The last argument is false here but true for single-field charts in
            // CreateAndShowFieldWindow.
            ChartGridForm eventGroupForm = new ChartGridForm(asString, data, columnHeaders, false);
            eventGroupForm.MdiParent = this.MdiParent;
            eventGroupForm.FormClosing += new MeldeNex.InfWorkshop.ChartGridForm.FormClosingEventHandler(this.ChartGridFormFormClosing);
            eventGroupForm.Show();
        }

        private void CreateAndShowPairedFieldWindow(MeldeNex.InfFiles.Core.Field theFirstField, MeldeNex.InfFiles.Core.Field theSecondField, string theRecordID)
        {
            // The title uses the first field's name, so both ways into the pair give the same
            // title only when the same field comes first.
            string title = this.Text + " Record: " + theRecordID + " Field: " + theFirstField.Name + " data view";
            if (FindAndActivateForm(title) == true)
            {
                return;
            }
            string[] ColumnHeader = { "Names", "Values" };
            ArrayList columnHeaders = new ArrayList(ColumnHeader);
            ArrayList fieldDataValues = new ArrayList();
            string[] rowArray = null;
            // Row count comes from the first field, and the second field is indexed at the same
            // positions. For names [A, B] and values [1, 2], the rows are {A, 1} and {B, 2}.
            for (int index = 0; index < ((ArrayList)theFirstField.Value).Count; ++index)
            {
                rowArray = new string[2];
                rowArray[0] = ((ArrayList)theFirstField.Value)[index].ToString();
                rowArray[1] = ((ArrayList)theSecondField.Value)[index].ToString();
                fieldDataValues.Add(rowArray);
            }
            string asString = this.Text + " Record: " + theRecordID + " Field: " + theFirstField.Name;

            GridForm grid = new GridForm(asString, fieldDataValues, columnHeaders);
            grid.MdiParent = this.MdiParent;
            grid.FormClosing += new MeldeNex.InfWorkshop.GridForm.FormClosingEventHandler(this.GridFormFormClosing);
            grid.Show();
        }

        private void CreateAndShowFieldWindow(MeldeNex.InfFiles.Core.Field theField, string theRecordID)
        {
            string title = this.Text + " Record: " + theRecordID + " Field: " + theField.Name + " data view";
            if (FindAndActivateForm(title) == true)
            {
                return;
            }
            // Selecting an array opens another window
            if (theField.Dimensions == 1)
            {
                // Load up strings and result will be a grid
                bool hasNaN = false;
                ArrayList resultList = null;
                try
                {
                    // A scalar Value that is not an ArrayList fails the cast and gets the
                    // corrupted-data message instead of a window.
                    resultList = (ArrayList)theField.Value;
                }
                catch (InvalidCastException)
                {
                    System.Windows.Forms.MessageBox.Show("The data for this field was corrupted and can not be displayed.", Application.ProductName);
                    return;
                }
                // The scan stops at the first item whose text is exactly "NaN". One such item
                // sends the whole field to the text grid instead of the chart.
                for (int index = 0; index < resultList.Count; index++)
                {
                    string item = resultList[index].ToString();
                    if (item.Equals("NaN", StringComparison.Ordinal))
                    {
                        hasNaN = true;
                        break;
                    }
                }
                if ((theField.SubType == DataType.String) || (hasNaN))
                {
                    ArrayList arrayFileHeaders = new ArrayList();
                    arrayFileHeaders.Add("Values");
                    ArrayList arrayFileValues = new ArrayList();
                    // Items are copied into a new list, so the grid does not hold the field's own
                    // ArrayList.
                    foreach (object itemToCopy in (ArrayList)theField.Value)
                    {
                        arrayFileValues.Add(itemToCopy);
                    }
                    string asString = this.Text + " Record: " + theRecordID + " Field: " + theField.Name;

                    GridForm myGrid = new GridForm(asString, arrayFileValues, arrayFileHeaders);
                    myGrid.MdiParent = this.MdiParent;
                    myGrid.FormClosing += new MeldeNex.InfWorkshop.GridForm.FormClosingEventHandler(this.GridFormFormClosing);
                    myGrid.Show();
                }
                // otherwise show the numeric values as a chart
                else
                {
                    // convert to data to double
                    ArrayList theValues = null;

                    try
                    {
                        theValues = (ArrayList)theField.Value;
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("The data for this field was corrupted and can not be displayed.", Application.ProductName);
                        return;
                    }

                    double[][] doublesToDisplay = new double[theValues.Count][];
                    ArrayList columnHeaders = new ArrayList();
                    columnHeaders.Add("X");
                    columnHeaders.Add("Y");
                    // Each row is {index, value}: X is the item's position and Y its parsed value.
                    // For ["1.5", "x"] this gives rows [0, 1.5] and [1, -1.0].
                    for (int index = 0; index < theValues.Count; ++index)
                    {
                        doublesToDisplay[index] = new double[2];
                    }

                    for (int index = 0; index < theValues.Count; ++index)
                    {
                        string valueText = theValues[index].ToString();
                        double doubleValue = 0.0;
                        try
                        {
                            // Parsing uses the current culture, so decimal separators must match
                            // the user's locale. Text that cannot be parsed is plotted as -1.0.
                            doubleValue = double.Parse(valueText, System.Globalization.CultureInfo.CurrentCulture);
                        }
                        catch
                        {
                            doubleValue = -1.0;
                        }
                        // first index is row, second is column
                        doublesToDisplay[index][0] = index;
                        doublesToDisplay[index][1] = doubleValue;
                    }
                    string asString = this.Text + " Record: " + theRecordID + " Field: " + theField.Name;

                    ChartGridForm myChartGrid = new ChartGridForm(asString, doublesToDisplay, columnHeaders, true);
                    myChartGrid.MdiParent = this.MdiParent;
                    myChartGrid.FormClosing += new MeldeNex.InfWorkshop.ChartGridForm.FormClosingEventHandler(this.ChartGridFormFormClosing);
                    myChartGrid.Show();
                }
            }
        }
        /// <summary>
        /// Raises FormClosing with the name of the loaded file.
        /// </summary>
        private void InfTreeFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Sends the loaded file name to subscribers of FormClosing, so a listener can tell
            // which file's window is closing.
            FormClosingEventArgs theArgs = new FormClosingEventArgs(myFilename);
            myFormClosingHandler(this, theArgs);
        }

        /// <summary>
        /// This event is raised when a ChartGridForm closes
        /// </summary>
        private void ChartGridFormFormClosing(object theSender, MeldeNex.InfWorkshop.FormClosingEventArgs theFormClosingEventArgs)
        {
        }
        /// <summary>
        /// This event is raised when a GridForm closes
        /// </summary>
        private void GridFormFormClosing(object theSender, MeldeNex.InfWorkshop.FormClosingEventArgs theFormClosingEventArgs)
        {
        }

        #endregion
    }
}
