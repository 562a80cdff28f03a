/*
 * Exports chosen record fields from a batch of selected input files into one CSV file. The
 * constructor fills a checkbox tree from the parser's record rules: one parent node per record and
 * one child per field, each child tagged with comma-joined indexes. Tree checks and file-list
 * events re-evaluate the Export button. It is enabled only while files are selected, the output
 * path is valid and some node is checked. On Export, the checked nodes become index entries, and
 * each input file is loaded as a Sample and written either as one horizontal row or as a vertical
 * block of rows, with headings only for the first file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.Text;

using MeldeNex.InfWorkshop.BatchStatusBar;
using MeldeNex.InfWorkshop.DirectoryControls;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfFiles.XmlParsing;
using MeldeNex.InfFiles.Utilities;

namespace MeldeNex.InfWorkshop
{
 #region IncludeInBook
 public class BatchCSVForm : System.Windows.Forms.Form
 {
  private const string HelpFile = "InfWorkshop.chm";
  /// <summary>
  /// First column heading of the horizontal layout; the vertical layout writes its own literal
  /// "FILENAME,INDEX," heading instead.
  /// </summary>
  private const string HeadingFilename = "FILENAME";

  #region Windows Form Designer generated code
  private System.Windows.Forms.Button myExitButton;
  private System.Windows.Forms.Button myConvertButton;
  private System.Windows.Forms.Label myFieldsLabel;
  private System.Windows.Forms.HelpProvider myHelpProvider;
  private System.Windows.Forms.TreeView myFileTreeView;
  private System.Windows.Forms.Panel myLeftPanel;
  private System.Windows.Forms.Panel myRightPanel;
  private System.Windows.Forms.ToolTip myToolTip;
  private System.ComponentModel.IContainer components;

  /// <summary>
  /// Disposes the components container, which owns the tooltip, only when called with disposing
  /// true.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   if (disposing && components != null)
   {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  #endregion


  #region Constructors

  /// <summary>
  /// Handlers are attached after InitializeComponent because that is where the list control is
  /// created. myXmlParser must be set before FillTree reads its record rules. The 1..10 progress
  /// range is replaced by 0..file count when an export starts.
  /// </summary>
  public BatchCSVForm(XmlParser theXmlParser)
  {
   //
   // Required for Windows Form Designer support
   //
   InitializeComponent();
   myInputFilesListControl.FileDoubleClicked += new FileDoubleClickedEventHandler(OnFileDoubleClicked);
   myInputFilesListControl.FilesListBoxCountChanged += new FilesListBoxCountChangedEventHandler(OnFilesListBoxCountChanged);
   myInputFilesListControl.OutputLocationChanged += new OutputLocationChangedEventHandler(OnOutputLocationChanged);

   myXmlParser = theXmlParser;
   FillTree();
   myBatchStatusBar.SetProgressMinimum(1);
   myBatchStatusBar.SetProgressMaximum(10);
  }

  #endregion // Constructors


  #region Event Handlers

  /// <summary>
  /// DoExportFile returns false when the user cancels the vertical/horizontal prompt, so no
  /// completion message appears then. Any exception, including failure to open the output file, is
  /// reported with its stack trace, and the progress bar is hidden in every case.
  /// </summary>
  private void ConvertButtonClick(object sender, System.EventArgs e)
  {
   try
   {
    if (DoExportFile (myInputFilesListControl.OutputPath))
    {
     System.Windows.Forms.MessageBox.Show ("Export complete", Application.ProductName);
     myBatchStatusBar.EndExport ();
    }
   }
   catch (Exception ex)
   {
    System.Windows.Forms.MessageBox.Show ("Export failed: " + ex.Message + " " + ex.StackTrace);
   }
   finally
   {
    myProgressBar.Visible = false;
   }
  }

  private void ExitButtonClick(object sender, System.EventArgs e)
  {
   Close ();
  }
  #endregion  // Event Handlers

  #region Private Variables

  private InputFilesListControl myInputFilesListControl = null;
  private XmlParser myXmlParser = null;
  /// <summary>
  /// Set while a parent node pushes its checked state to its children, so each child's AfterCheck
  /// does not in turn try to uncheck the parent.
  /// </summary>
  bool mySettingChildNodes = false;
  /// <summary>
  /// Set while a child unchecks its parent, so the parent's AfterCheck returns at once and does not
  /// cascade the uncheck to every sibling.
  /// </summary>
  bool myChangingAfterClick = false;
  private MeldeNex.InfWorkshop.BatchStatusBar.BatchStatusBar myBatchStatusBar;
  private System.Windows.Forms.ProgressBar myProgressBar = new System.Windows.Forms.ProgressBar();

  #endregion // Private Members

  #region Methods
  /// <summary>
  /// The record node's Tag is the record Id rather than the loop index. GetRecordFieldIndexes
  /// parses it with int.Parse, so that Id must be numeric text.
  /// </summary>
  void FillTree()
  {
   for (int i=0; i<myXmlParser.ParseRecordRules.Count; i++)
   {
    TreeNode aRecordTreeNode = new TreeNode ("Record " + myXmlParser.ParseRecordRules[i].Id);
    aRecordTreeNode.Tag = myXmlParser.ParseRecordRules[i].Id;
    myFileTreeView.Nodes.Add (aRecordTreeNode);

    ParseRecordRule aRecord = myXmlParser.ParseRecordRules[i];

    // Counts fields across all revisions of one record, unlike j, which restarts for each
    // revision. With revisions of 3 and 2 fields, the second revision's first field gets j=0 but
    // aNodes=3.
    int aNodes = 0;
    for (int ii = 0; ii < aRecord.Revisions.Count; ii++)
    {
     RecordRevision aRevision = (RecordRevision) aRecord.Revisions[ii];

     for (int j = 0; j < aRevision.Count; j++)
     {
      ParseFieldRule aField = aRevision[j];
      TreeNode aFieldTreeNode = new TreeNode (aField.Name);
      // Tag format is "record,revision,field,running count,Id", for example "0,1,0,3,7".
      // GetFieldIndexes reads the first four parts; FileTreeViewMouseUp reads the first, fourth
      // and fifth.
      aFieldTreeNode.Tag = i.ToString(CultureInfo.CurrentCulture) + "," +
                           ii.ToString(CultureInfo.CurrentCulture) + "," +
                           j.ToString(CultureInfo.CurrentCulture) + "," +
                           aNodes.ToString(CultureInfo.CurrentCulture) + "," +
                           aRecord.Id;
      aRecordTreeNode.Nodes.Add (aFieldTreeNode);
      aNodes++;
     }
    }
   }


  }

  /// <summary>
  /// Builds the selection, asks for a layout when needed, then writes one text block per input file
  /// to theFilename, overwriting any existing file.
  /// </summary>
  bool DoExportFile (string theFilename)
  {
   ArrayList anInputFiles = myInputFilesListControl.SelectedFiles;
   ArrayList aHeadings = new ArrayList ();


   ArrayList aRecordFieldIndexes = null;
   aRecordFieldIndexes = GetRecordFieldIndexes ();

   bool anArrayFields = false;
   // Scans checked fields for arrays or bitmaps. The break leaves only the current record's field
   // loop; the outer loop still visits the remaining records.
   foreach (TreeNode aNode in myFileTreeView.Nodes)
   {
    foreach (TreeNode aFieldNode in aNode.Nodes)
    {
     if (aFieldNode.Checked)
     {
      int aRecordIndex, aRecordRevisionIndex, aParseFieldRuleIndex, anInfFieldIndex;
      GetFieldIndexes (aFieldNode, out aRecordIndex, out aRecordRevisionIndex,
       out aParseFieldRuleIndex, out anInfFieldIndex);

      RecordRevision aRecordRule = (RecordRevision) myXmlParser.ParseRecordRules[aRecordIndex].Revisions[aRecordRevisionIndex];
      ParseFieldRule aFieldRule = (ParseFieldRule) aRecordRule.ParseFieldRules[aParseFieldRuleIndex];

      if (aFieldRule.Dimensions > 0 || aFieldRule.HasBitMap)
      {
       anArrayFields = true;
       break;
      }
     }
    }
   }

   //Get array vs. non array export mode
   DialogResult anExportMode = DialogResult.No;
   // Yes means vertical, No means horizontal and Cancel aborts. Without array fields there is no
   // prompt and the export stays horizontal.
   if (anArrayFields)
   {
    anExportMode = MessageBox.Show ("You have selected one or more array fields, do you want to export the data vertically?", 
                                    Application.ProductName, MessageBoxButtons.YesNoCancel);
   }

   if (anExportMode == DialogResult.Cancel)
    return false;

   //Start writing file
   int aSampleIndex = 0;
   StringBuilder aLine = new StringBuilder ();
   // Opened before the try, so if opening fails the exception reaches ConvertButtonClick and no
   // progress is started.
   StreamWriter outStream = new StreamWriter (theFilename, false);

   //Initialize Progress Bar
   myBatchStatusBar.SetProgressMinimum (0);
   myBatchStatusBar.SetProgressMaximum (anInputFiles.Count);
   myBatchStatusBar.BeginExport ();

   //Iterate through each inputfile
   try
   {
    // aSampleIndex is 0 only for the first file, which is what makes the dump methods emit heading
    // rows once.
    foreach (string aFile in anInputFiles)
    {
     Sample aSample = new Sample (aFile, myXmlParser);

     if (anArrayFields && (anExportMode == DialogResult.Yes))
     {
      aLine = DumpSampleVertically (aSample, aRecordFieldIndexes, aSampleIndex);
     }
     else
     {
      aLine = DumpSampleHorizontally (aSample, aRecordFieldIndexes, aSampleIndex);
     }
     aSampleIndex++;
     // WriteLine adds the line break after each block; vertical blocks already end with one, so
     // each file's block is followed by an empty line.
     outStream.WriteLine (aLine);
     myBatchStatusBar.IncrementProgress (aFile);
    }
   }
   finally
   {
    outStream.Close ();
   }

   return true;
  }

  /// <summary>
  /// When a record node is checked, every field under it is taken; otherwise only its checked
  /// fields are. Skipped fields leave aParseFieldIndex at -1, and that is what filters them out.
  /// </summary>
  private ArrayList GetRecordFieldIndexes ()
  {
   ArrayList aRecordFieldIndexes = new ArrayList ();

   foreach (TreeNode aRecordNode in myFileTreeView.Nodes)
   {
    int aRecordIndex = int.Parse (aRecordNode.Tag.ToString (), CultureInfo.CurrentCulture);
    // if Record is not checked, then include selected fields
    bool aRecordUnchecked = !aRecordNode.Checked;
    foreach (TreeNode aFieldNode in aRecordNode.Nodes)
    {
     int aFieldRecordIndex = -1;
     int aRecordRevIndex = -1;
     int anInfFieldIndex = -1;
     int aParseFieldIndex = -1;
     if (aRecordUnchecked)
     {
      if (aFieldNode.Checked)
      {
       GetFieldIndexes (aFieldNode, out aFieldRecordIndex,
        out aRecordRevIndex, out aParseFieldIndex, out  anInfFieldIndex);
      }
     }
     else
     {
      GetFieldIndexes (aFieldNode, out aFieldRecordIndex,
       out aRecordRevIndex, out aParseFieldIndex, out  anInfFieldIndex);
     }

     // The entry's record index comes from the parent node's Tag (the record Id), while the
     // revision, parse-field and running-count values come from the field's own Tag.
     if (aParseFieldIndex != -1)
     {
      RecordFieldIndexes aRecordFields = new RecordFieldIndexes (
       aRecordIndex,
       aRecordRevIndex,
       aParseFieldIndex,
       anInfFieldIndex);

      aRecordFieldIndexes.Add (aRecordFields);
     }
    }
   }

   return aRecordFieldIndexes;
  }

  /// <summary>
  /// Holds the location of one selected field; the values are fixed at construction. Note the
  /// constructor takes the parse-field index before the running-count index.
  /// </summary>
  internal class RecordFieldIndexes
  {
   int myRecordIndex=-1;
   int myRecordRevisionIndex=-1;
   int myInfFieldIndex=-1;
   int myParseFieldIndex=-1;

   public int RecordIndex
   {
    get {return myRecordIndex;}
   }
   public int RecordRevisionIndex
   {
    get {return myRecordRevisionIndex;}
   }
   public int InfFieldIndex
   {
    get {return myInfFieldIndex;}
   }
   public int ParseFieldIndex
   {
    get {return myParseFieldIndex;}
   }

   public RecordFieldIndexes (int theRecordIndex,
    int theRecordRevisionIndex, int theParseFieldIndex, int theInfFieldIndex)
   {
    myRecordIndex = theRecordIndex;
    myRecordRevisionIndex = theRecordRevisionIndex;
    myParseFieldIndex = theParseFieldIndex;
    myInfFieldIndex = theInfFieldIndex;
   }
  }

  /// <summary>
  /// Unchecking a field unchecks its record, and checking or unchecking a record sets every field
  /// under it the same way. Checking a field alone never checks its record.
  /// </summary>
  private void FileTreeViewAfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
  {
   if (myChangingAfterClick)
    return;

   TreeNode theNode = e.Node;

   if (theNode.Parent != null)
   {
    if (!mySettingChildNodes)
    {
     if (!e.Node.Checked)
     {
      myChangingAfterClick = true;
      theNode.Parent.Checked = false;
      myChangingAfterClick = false;
     }
    }
   }
   //Its a parent and will set all children's node flags. Set flag True
   else
   {
    mySettingChildNodes = true;
    foreach (TreeNode childNode in e.Node.Nodes)
    {
     childNode.Checked = (e.Node.Checked);
    }
    mySettingChildNodes = false;
   }
   CheckConvertButtonStatus();
  }

  /// <summary>
  /// For the first sample the result is a heading row and a data row, for example "FILENAME,T1,T2"
  /// + newline + "file.inf,V1,V2". Later samples yield only the data row.
  /// </summary>
  StringBuilder DumpSampleHorizontally (Sample theSample, ArrayList theRecordFieldIndexes, int theSampleIndex)
  {
   StringBuilder aLine = new StringBuilder ();
   StringBuilder sb = new StringBuilder ();

   //Add column heading for the Inf File
   if (theSampleIndex == 0)
   {
    sb.Append (HeadingFilename);

    foreach (RecordFieldIndexes aIndex in theRecordFieldIndexes)
    {
     int aRecordIndex = aIndex.RecordIndex;
     string aRecord = aRecordIndex.ToString (CultureInfo.CurrentCulture);
     int anInfFieldIndex = aIndex.InfFieldIndex;

     // Reference comparison with the first entry decides where commas go, so each entry must be a
     // distinct object, which GetRecordFieldIndexes guarantees by creating one per field.
     if (aIndex == theRecordFieldIndexes[0])
      aLine.Append (theSample.GetHorizontalLineTitleInformation (aRecord, anInfFieldIndex));
     else
     {
      aLine.Append (',');
      aLine.Append (theSample.GetHorizontalLineTitleInformation (aRecord, anInfFieldIndex));
     }
    }

    sb.Append (',');
    sb.Append (aLine);
    sb.Append (Environment.NewLine);
   }


   //Now start adding the data colums
   sb.Append (theSample.InfFilename);
   // aLine is reused for the data columns, so the heading text is cleared first.
   aLine.Length = 0;
   foreach (RecordFieldIndexes aIndex in theRecordFieldIndexes)
   {
    int aRecordIndex = aIndex.RecordIndex;
    string aRecord = aRecordIndex.ToString (CultureInfo.CurrentCulture);
    int anInfFieldIndex = aIndex.InfFieldIndex;

    if (aIndex == theRecordFieldIndexes[0])
     aLine.Append (theSample.GetHorizontalLineDataInformation (aRecord, anInfFieldIndex));
    else
    {
     aLine.Append (',');
     aLine.Append (theSample.GetHorizontalLineDataInformation (aRecord, anInfFieldIndex));
    }
   }

   sb.Append (',');
   sb.Append (aLine);

   return sb;
  }


  /// <summary>
  /// Writes one row per array position, with a filename column and a 0-based index column. Array
  /// values (ArrayList or byte[]) give their element at that position, or an empty cell once
  /// exhausted; scalar values repeat on every row. For example, scalar 5 and byte[]{1,2,3} give
  /// "f,0,5,1", "f,1,5,2" and "f,2,5,3".
  /// </summary>
  StringBuilder DumpSampleVertically (Sample theSample, ArrayList theRecordFieldIndexes, int theSampleIndex)
  {
   ArrayList aVerticalData = new ArrayList ();
   ArrayList aVerticalColHdrs = new ArrayList ();
   ArrayList aFieldData = null;
   ArrayList aLines = new ArrayList ();
   StringBuilder resultsBuilder = new StringBuilder ();

   foreach (RecordFieldIndexes aIndex in theRecordFieldIndexes)
   {
    aVerticalColHdrs.AddRange (theSample.GetVerticalColumnHeadings (aIndex.RecordIndex, aIndex.InfFieldIndex));
    aVerticalData.Add (theSample.GetVerticalValues (aIndex.RecordIndex, aIndex.InfFieldIndex));
   }
   StringBuilder sbHeader = new StringBuilder ();

   // Create Header
   int i;
   if (theSampleIndex == 0)
   {
    sbHeader.Append ("FILENAME,INDEX,");

    for (i = 0; i < aVerticalColHdrs.Count; i++)
    {
     if (i == 0)
      sbHeader.Append (aVerticalColHdrs[i]);
     else
     {
      sbHeader.Append (',');
      sbHeader.Append (aVerticalColHdrs[i]);
     }
    }
   }
   // The row count is the longest array length over all fields, but never below 1, so a sample
   // with only scalars still yields one row.
   int anIndexCount = 1;
   for (i = 0; i < aVerticalData.Count; i++)
   {
    aFieldData = (ArrayList) aVerticalData[i];
    for (int j = 0; j < aFieldData.Count; j++)
    {
     if (aFieldData[j] is ArrayList)
     {
      ArrayList aData = (ArrayList) aFieldData[j];
      if (aData.Count > anIndexCount)
       anIndexCount = aData.Count;
     }
     else if ((aFieldData[j] is byte[]) && (((byte[])aFieldData[j]).Length > anIndexCount))
      anIndexCount = ((byte[])aFieldData[j]).Length;
    }
   }

   // The header builder stays empty for every sample after the first and is dropped by the length
   // check below.
   aLines.Add (sbHeader);

   for (int anIndex = 0; anIndex < anIndexCount; anIndex++)
   {
    StringBuilder sb = new StringBuilder ();

    sb.Append (theSample.InfFilename);
    sb.Append (',');
    sb.Append (anIndex);

    for (int j = 0; j < aVerticalData.Count; j++)
    {
     aFieldData = (ArrayList) aVerticalData[j];
     for (int k = 0; k < aFieldData.Count; k++)
     {
      sb.Append (',');
      if (aFieldData[k] is ArrayList)
      {
       ArrayList aData = (ArrayList) aFieldData[k];
       if (anIndex < aData.Count)
        sb.Append (aData[anIndex]);
      }
      else
        if (aFieldData[k] is byte[])
      {
       byte[] aData = (byte[])aFieldData[k];
       if (anIndex < aData.Length)
        sb.Append (aData[anIndex]);
      }
      else
       sb.Append (aFieldData[k].ToString ());
     }
    }

    aLines.Add (sb);
   }

   for (i = 0; i < aLines.Count; i++)
   {
    if (((StringBuilder)aLines[i]).Length > 0)
    {
     resultsBuilder.Append (aLines[i]);
     resultsBuilder.Append (Environment.NewLine);
    }
   }
   return resultsBuilder;

  }

  /// <summary>
  /// Only field nodes carry commas in their Tag. A record node's Tag would leave aTag with a single
  /// element and make the second parse throw.
  /// </summary>
  void GetFieldIndexes (TreeNode theNode, out int theRecordIndex,
   out int theRevisionIndex, out int theParseFieldIndex, out int theInfFieldIndex)
  {
   string anIndexesAsString = theNode.Tag.ToString ();
   // tag format: RecordIndex,RecordRevisionIndex,ParseFieldIndex,InfFieldIndex
   string[] aTag = anIndexesAsString.Split (new char[] {','});
   theRecordIndex = int.Parse (aTag[0], CultureInfo.CurrentCulture);
   theRevisionIndex = int.Parse (aTag[1], CultureInfo.CurrentCulture);
   theParseFieldIndex = int.Parse (aTag[2], CultureInfo.CurrentCulture);
   theInfFieldIndex = int.Parse (aTag[3], CultureInfo.CurrentCulture);
  }

  /// <summary>
  /// Called after every tree check, tree selection, file-count change and output-location change,
  /// so the button reflects the current state.
  /// </summary>
  void CheckConvertButtonStatus ()
  {
   if ((myInputFilesListControl.SelectedFiles.Count > 0) &&
    (myInputFilesListControl.IsOutputPathValid (true))
    && IsNodeSelected ())
    myConvertButton.Enabled = true;
   else
    myConvertButton.Enabled = false;
  }

  /// <summary>
  /// Returns at the first checked record or field node; an empty tree yields false.
  /// </summary>
  private bool IsNodeSelected ()
  {
   foreach (TreeNode aRecordNode in myFileTreeView.Nodes)
   {
    if (aRecordNode.Checked)
     return true;

    foreach (TreeNode aFieldNode in aRecordNode.Nodes)
    {
     if (aFieldNode.Checked)
      return true;
    }
   }

   return false;

  }

  private void FileTreeViewAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
  {
   CheckConvertButtonStatus ();
  }
  #endregion // Methods

  #region Events

  // Declare NodeSelected event types
  public event NodeSelectedEventHandler NodeSelected;
  public event FormClosingEventHandler FormClosing;

  #endregion // Events

  #region Event Handlers

  /// <summary>
  /// Builds record and field descriptions for the node under the pointer and raises NodeSelected.
  /// GetNodeAt returns null over empty space, and then nothing is raised.
  /// </summary>
  private void FileTreeViewMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
  {
   TreeNode aTreeNode = myFileTreeView.GetNodeAt (e.X, e.Y);
   if (aTreeNode != null)
   {
    NodeSelectedEventArgs aArgs = new NodeSelectedEventArgs ();
    string anIndexesAsString = aTreeNode.Tag.ToString ();
    string aSeparators = ",,,,,";
    // A record Tag has no comma, so its absence distinguishes record nodes from field nodes.
    if (anIndexesAsString.IndexOf (',') == -1)
    {
     //Record
     aArgs.RecordIndex = int.Parse (anIndexesAsString, CultureInfo.CurrentCulture);
     aArgs.FieldIndex = -1;
     aArgs.FieldDescription = "";
     aArgs.RecordDescription = myXmlParser.GetParseDescription (anIndexesAsString, aArgs.FieldIndex);
    }
    else
    {
     //Field
     string[] aTag = anIndexesAsString.Split (aSeparators.ToCharArray (), 5);
     aArgs.RecordIndex = int.Parse (aTag[0], CultureInfo.CurrentCulture);
     // FieldIndex is the running count across revisions, not the index within one revision; the
     // fifth part is the record Id passed to the parser.
     aArgs.FieldIndex = int.Parse (aTag[3], CultureInfo.CurrentCulture);
     aArgs.RecordDescription = myXmlParser.GetParseDescription (aTag[4], -1);
     aArgs.FieldDescription = myXmlParser.GetParseDescription (aTag[4], aArgs.FieldIndex);
    }

    NodeSelected (this, aArgs);
   }
  }

  /// <summary>
  /// Forwards the window's closing to FormClosing subscribers with an empty-string argument.
  /// </summary>
  private void BatchCSVFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
  {
   FormClosingEventArgs aArgs = new FormClosingEventArgs ("");
   FormClosing (this, aArgs);
  }

  /// <summary>
  /// Assumes the form is an MDI child of MainForm; otherwise the cast throws.
  /// </summary>
  void OnFileDoubleClicked (object theSender, string theFilename)
  {
   ((MainForm)(MdiParent)).OpenFile (theFilename);
  }

  void OnFilesListBoxCountChanged (object theSender, int theFilesListBoxCount)
  {
   CheckConvertButtonStatus ();
  }

  void OnOutputLocationChanged (object theSender, string theOutputLocation)
  {
   CheckConvertButtonStatus ();
  }
  #endregion // Event Handlers

  /// <summary>
  /// Lays out the file list on the left and the field tree with its buttons on the right. It wires
  /// the tree, button and closing handlers, and starts with Export disabled until
  /// CheckConvertButtonStatus enables it.
  /// </summary>
  private void InitializeComponent()
  {
   this.components = new System.ComponentModel.Container();
   this.myLeftPanel = new System.Windows.Forms.Panel();
   this.myInputFilesListControl = new MeldeNex.InfWorkshop.DirectoryControls.InputFilesListControl();
   this.myRightPanel = new System.Windows.Forms.Panel();
   this.myFileTreeView = new System.Windows.Forms.TreeView();
   this.myExitButton = new System.Windows.Forms.Button();
   this.myConvertButton = new System.Windows.Forms.Button();
   this.myFieldsLabel = new System.Windows.Forms.Label();
   this.myHelpProvider = new System.Windows.Forms.HelpProvider();
   this.myBatchStatusBar = new MeldeNex.InfWorkshop.BatchStatusBar.BatchStatusBar();
   this.myToolTip = new System.Windows.Forms.ToolTip(components);
   this.myLeftPanel.SuspendLayout();
   this.myRightPanel.SuspendLayout();
   this.SuspendLayout();
   // 
   // myLeftPanel
   // 
   this.myLeftPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
   this.myLeftPanel.Controls.Add(this.myInputFilesListControl);
   this.myLeftPanel.Location = new System.Drawing.Point(4, 8);
   this.myLeftPanel.Name = "myLeftPanel";
   this.myLeftPanel.Size = new System.Drawing.Size(288, 328);
   this.myLeftPanel.TabIndex = 12;
   // 
   // myInputFilesListControl
   // 
   this.myInputFilesListControl.DisplayExtension = ".inf";
   this.myInputFilesListControl.Dock = System.Windows.Forms.DockStyle.Fill;
   this.myInputFilesListControl.Extension = "All Files (*.*)|*.*";
   this.myHelpProvider.SetHelpKeyword(this.myInputFilesListControl, "Export/Export_CSV_Files.htm");
   this.myHelpProvider.SetHelpNavigator(this.myInputFilesListControl, System.Windows.Forms.HelpNavigator.Topic);
   this.myHelpProvider.SetHelpString(this.myInputFilesListControl, "Choose inf, dat or hdr files from Add button. Highnight files from input file lis" +
        "t and right click the mouth to remove them. Choose the folder and file name for" +
        " the csv file.  ");
   this.myInputFilesListControl.Location = new System.Drawing.Point(0, 0);
   this.myInputFilesListControl.Name = "myInputFilesListControl";
   this.myInputFilesListControl.OutputMode = MeldeNex.InfWorkshop.DirectoryControls.InputFilesListControl.PossibleOutputMode.FileList;
   this.myHelpProvider.SetShowHelp(this.myInputFilesListControl, true);
   this.myInputFilesListControl.Size = new System.Drawing.Size(288, 328);
   this.myInputFilesListControl.TabIndex = 0;
   // 
   // myRightPanel
   // 
   this.myRightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)
         | System.Windows.Forms.AnchorStyles.Bottom));
   this.myRightPanel.Controls.Add(this.myFileTreeView);
   this.myRightPanel.Controls.Add(this.myExitButton);
   this.myRightPanel.Controls.Add(this.myConvertButton);
   this.myRightPanel.Controls.Add(this.myFieldsLabel);
   this.myRightPanel.Location = new System.Drawing.Point(292, 8);
   this.myRightPanel.Name = "myRightPanel";
   this.myRightPanel.Size = new System.Drawing.Size(208, 328);
   this.myRightPanel.TabIndex = 14;
   // 
   // myFileTreeView
   // 
   this.myFileTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)
         | System.Windows.Forms.AnchorStyles.Bottom));
   this.myFileTreeView.CheckBoxes = true;
   this.myHelpProvider.SetHelpKeyword(this.myFileTreeView, "Export/Export_CSV_Files.htm");
   this.myHelpProvider.SetHelpNavigator(this.myFileTreeView, System.Windows.Forms.HelpNavigator.Topic);
   this.myHelpProvider.SetHelpString(this.myFileTreeView, "Choose records, and fields to export.");
   this.myFileTreeView.ImageIndex = -1;
   this.myFileTreeView.Location = new System.Drawing.Point(16, 40);
   this.myFileTreeView.Name = "myFileTreeView";
   this.myFileTreeView.SelectedImageIndex = -1;
   this.myHelpProvider.SetShowHelp(this.myFileTreeView, true);
   this.myFileTreeView.Size = new System.Drawing.Size(184, 232);
   this.myFileTreeView.TabIndex = 17;
   this.myToolTip.SetToolTip(this.myFileTreeView, "Records and Fields");
   this.myFileTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.FileTreeViewAfterCheck);
   this.myFileTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FileTreeViewMouseUp);
   this.myFileTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.FileTreeViewAfterSelect);
   // 
   // myExitButton
   // 
   this.myExitButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
   this.myExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
   this.myExitButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   this.myHelpProvider.SetHelpKeyword(this.myExitButton, "Export/Export_CSV_Files.htm");
   this.myHelpProvider.SetHelpNavigator(this.myExitButton, System.Windows.Forms.HelpNavigator.Topic);
   this.myHelpProvider.SetHelpString(this.myExitButton, "Click this button to close the Batch window.");
   this.myExitButton.Location = new System.Drawing.Point(120, 296);
   this.myExitButton.Name = "myExitButton";
   this.myHelpProvider.SetShowHelp(this.myExitButton, true);
   this.myExitButton.TabIndex = 14;
   this.myExitButton.Text = "C&lose";
   this.myToolTip.SetToolTip(this.myExitButton, "Close Batch CSV");
   this.myExitButton.Click += new System.EventHandler(this.ExitButtonClick);
   // 
   // myConvertButton
   // 
   this.myConvertButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
   this.myConvertButton.Enabled = false;
   this.myConvertButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   this.myHelpProvider.SetHelpString(this.myConvertButton, "Click this button to export the data to a CSV file.");
   this.myConvertButton.Location = new System.Drawing.Point(16, 296);
   this.myConvertButton.Name = "myConvertButton";
   this.myHelpProvider.SetShowHelp(this.myConvertButton, true);
   this.myConvertButton.TabIndex = 13;
   this.myConvertButton.Text = "&Export";
   this.myToolTip.SetToolTip(this.myConvertButton, "Export to CSV");
   this.myConvertButton.Click += new System.EventHandler(this.ConvertButtonClick);
   // 
   // myFieldsLabel
   // 
   this.myFieldsLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
   this.myFieldsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   this.myFieldsLabel.Location = new System.Drawing.Point(24, 8);
   this.myFieldsLabel.Name = "myFieldsLabel";
   this.myFieldsLabel.Size = new System.Drawing.Size(176, 24);
   this.myFieldsLabel.TabIndex = 12;
   this.myFieldsLabel.Text = "Fields";
   this.myFieldsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
   // 
   // myHelpProvider
   // 
   this.myHelpProvider.HelpNamespace = HelpFile;
   // 
   // myBatchStatusBar
   // 
   this.myBatchStatusBar.Location = new System.Drawing.Point(0, 341);
   this.myBatchStatusBar.Name = "myBatchStatusBar";
   this.myBatchStatusBar.ShowPanels = true;
   this.myBatchStatusBar.Size = new System.Drawing.Size(512, 24);
   this.myBatchStatusBar.SizingGrip = false;
   this.myBatchStatusBar.TabIndex = 15;
   this.myBatchStatusBar.Text = "myBatchStatusBar";
   // 
   // BatchCSVForm
   // 
   this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
   this.ClientSize = new System.Drawing.Size(512, 365);
   this.Controls.Add(this.myBatchStatusBar);
   this.Controls.Add(this.myLeftPanel);
   this.Controls.Add(this.myRightPanel);
   this.HelpButton = true;
   this.MaximizeBox = false;
   this.MinimizeBox = false;
   this.MinimumSize = new System.Drawing.Size(488, 392);
   this.Name = "BatchCSVForm";
   this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
   this.Text = "Batch CSV";
   this.Closing += new System.ComponentModel.CancelEventHandler(this.BatchCSVFormClosing);
   this.myLeftPanel.ResumeLayout(false);
   this.myRightPanel.ResumeLayout(false);
   this.ResumeLayout(false);
  }
 }
 #endregion
}
