using System;
using System.IO;
using System.Windows.Forms;
using MeldeNex.InfFiles.XmlParsing;

namespace MeldeNex.InfWorkshop
{
    /// <summary>
    /// The MDI container of the Workshop. It reads the layout file (Inf.xml) once at start and
    /// hands it to every child window: one InfTreeForm per opened file, and at most one
    /// BatchCSVForm and one BatchLMDForm. The status bar shows the description of the node
    /// selected in a child.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private const string LayoutFile = "Inf.xml";
        private const string OpenFileFilter = "INF, DAT and HDR files (*.inf;*.dat;*.hdr)|*.inf;*.dat;*.hdr|All files (*.*)|*.*";

        private XmlParser myXmlParser = null;
        /// <summary>
        /// Set by the constructor when the layout file cannot be read; MainFormLoad then closes
        /// the form, since a constructor cannot.
        /// </summary>
        private bool myLayoutFailed = false;
        /// <summary>
        /// The open batch windows, or null while none is open. Their FormClosing handlers set
        /// these back to null.
        /// </summary>
        private BatchCSVForm myBatchCSVForm = null;
        private BatchLMDForm myBatchLMDForm = null;

        private System.Windows.Forms.MainMenu myMainMenu;
        private System.Windows.Forms.MenuItem myFileMenuItem;
        private System.Windows.Forms.MenuItem myOpenMenuItem;
        private System.Windows.Forms.MenuItem myBatchCSVMenuItem;
        private System.Windows.Forms.MenuItem myBatchLMDMenuItem;
        private System.Windows.Forms.MenuItem mySeparatorMenuItem;
        private System.Windows.Forms.MenuItem myExitMenuItem;
        private System.Windows.Forms.MenuItem myHelpMenuItem;
        private System.Windows.Forms.MenuItem myAboutMenuItem;
        private System.Windows.Forms.StatusBar myStatusBar;
        private System.Windows.Forms.OpenFileDialog myOpenFileDialog;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the window and reads the layout file from the program's folder.
        /// </summary>
        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            string aLayoutPath = Path.Combine(Application.StartupPath, LayoutFile);
            try
            {
                myXmlParser = new XmlParser(aLayoutPath);
            }
            catch (Exception)
            {
                MessageBox.Show("Could not read the layout file " + aLayoutPath, Application.ProductName);
                myLayoutFailed = true;
            }
        }

        /// <summary>
        /// Shows theFilename in an InfTreeForm. A file that is already open is activated
        /// instead of being read again.
        /// </summary>
        /// <param name="theFilename">The INF, DAT or HDR file to show</param>
        public void OpenFile(string theFilename)
        {
            foreach (Form aChild in this.MdiChildren)
            {
                InfTreeForm anInfTreeForm = aChild as InfTreeForm;
                if (anInfTreeForm != null && anInfTreeForm.Filename == theFilename)
                {
                    anInfTreeForm.Activate();
                    return;
                }
            }

            InfTreeForm aNewForm = new InfTreeForm(theFilename, myXmlParser);
            aNewForm.MdiParent = this;
            // InfTreeForm raises both events without a null check, so they must be subscribed.
            aNewForm.NodeSelected += new NodeSelectedEventHandler(this.ChildNodeSelected);
            aNewForm.FormClosing += new FormClosingEventHandler(this.InfTreeFormClosing);
            aNewForm.Show();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.myMainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.myFileMenuItem = new System.Windows.Forms.MenuItem();
            this.myOpenMenuItem = new System.Windows.Forms.MenuItem();
            this.myBatchCSVMenuItem = new System.Windows.Forms.MenuItem();
            this.myBatchLMDMenuItem = new System.Windows.Forms.MenuItem();
            this.mySeparatorMenuItem = new System.Windows.Forms.MenuItem();
            this.myExitMenuItem = new System.Windows.Forms.MenuItem();
            this.myHelpMenuItem = new System.Windows.Forms.MenuItem();
            this.myAboutMenuItem = new System.Windows.Forms.MenuItem();
            this.myStatusBar = new System.Windows.Forms.StatusBar();
            this.myOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // myMainMenu
            // 
            this.myMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.myFileMenuItem,
                this.myHelpMenuItem});
            // 
            // myFileMenuItem
            // 
            this.myFileMenuItem.Index = 0;
            this.myFileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.myOpenMenuItem,
                this.myBatchCSVMenuItem,
                this.myBatchLMDMenuItem,
                this.mySeparatorMenuItem,
                this.myExitMenuItem});
            this.myFileMenuItem.Text = "&File";
            // 
            // myOpenMenuItem
            // 
            this.myOpenMenuItem.Index = 0;
            this.myOpenMenuItem.Text = "&Open...";
            this.myOpenMenuItem.Click += new System.EventHandler(this.OpenMenuItemClick);
            // 
            // myBatchCSVMenuItem
            // 
            this.myBatchCSVMenuItem.Index = 1;
            this.myBatchCSVMenuItem.Text = "Batch &CSV...";
            this.myBatchCSVMenuItem.Click += new System.EventHandler(this.BatchCSVMenuItemClick);
            // 
            // myBatchLMDMenuItem
            // 
            this.myBatchLMDMenuItem.Index = 2;
            this.myBatchLMDMenuItem.Text = "Batch &LMD...";
            this.myBatchLMDMenuItem.Click += new System.EventHandler(this.BatchLMDMenuItemClick);
            // 
            // mySeparatorMenuItem
            // 
            this.mySeparatorMenuItem.Index = 3;
            this.mySeparatorMenuItem.Text = "-";
            // 
            // myExitMenuItem
            // 
            this.myExitMenuItem.Index = 4;
            this.myExitMenuItem.Text = "E&xit";
            this.myExitMenuItem.Click += new System.EventHandler(this.ExitMenuItemClick);
            // 
            // myHelpMenuItem
            // 
            this.myHelpMenuItem.Index = 1;
            this.myHelpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.myAboutMenuItem});
            this.myHelpMenuItem.Text = "&Help";
            // 
            // myAboutMenuItem
            // 
            this.myAboutMenuItem.Index = 0;
            this.myAboutMenuItem.Text = "&About...";
            this.myAboutMenuItem.Click += new System.EventHandler(this.AboutMenuItemClick);
            // 
            // myStatusBar
            // 
            this.myStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.myStatusBar.Location = new System.Drawing.Point(0, 527);
            this.myStatusBar.Name = "myStatusBar";
            this.myStatusBar.Size = new System.Drawing.Size(792, 22);
            this.myStatusBar.TabIndex = 1;
            // 
            // myOpenFileDialog
            // 
            this.myOpenFileDialog.Filter = OpenFileFilter;
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(792, 549);
            this.Controls.Add(this.myStatusBar);
            this.IsMdiContainer = true;
            this.Menu = this.myMainMenu;
            this.Name = "MainForm";
            this.Text = "MeldeNex InfWorkshop";
            this.Load += new System.EventHandler(this.MainFormLoad);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Closes the window when the layout file could not be read. The Close is posted rather
        /// than called here, because the window is still being created while Load runs.
        /// </summary>
        private void MainFormLoad(object sender, System.EventArgs e)
        {
            if (myLayoutFailed)
            {
                BeginInvoke(new MethodInvoker(this.Close));
            }
        }

        private void OpenMenuItemClick(object sender, System.EventArgs e)
        {
            if (myOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                OpenFile(myOpenFileDialog.FileName);
            }
        }

        /// <summary>
        /// Opens the batch CSV window, or activates it when it is already open.
        /// </summary>
        private void BatchCSVMenuItemClick(object sender, System.EventArgs e)
        {
            if (myBatchCSVForm != null)
            {
                myBatchCSVForm.Activate();
                return;
            }

            myBatchCSVForm = new BatchCSVForm(myXmlParser);
            myBatchCSVForm.MdiParent = this;
            myBatchCSVForm.NodeSelected += new NodeSelectedEventHandler(this.ChildNodeSelected);
            myBatchCSVForm.FormClosing += new FormClosingEventHandler(this.BatchCSVFormClosing);
            myBatchCSVForm.Show();
        }

        /// <summary>
        /// Opens the batch LMD window, or activates it when it is already open.
        /// </summary>
        private void BatchLMDMenuItemClick(object sender, System.EventArgs e)
        {
            if (myBatchLMDForm != null)
            {
                myBatchLMDForm.Activate();
                return;
            }

            myBatchLMDForm = new BatchLMDForm(myXmlParser);
            myBatchLMDForm.MdiParent = this;
            myBatchLMDForm.FormClosing += new FormClosingEventHandler(this.BatchLMDFormClosing);
            myBatchLMDForm.Show();
        }

        private void ExitMenuItemClick(object sender, System.EventArgs e)
        {
            Close();
        }

        private void AboutMenuItemClick(object sender, System.EventArgs e)
        {
            new AboutForm().ShowDialog(this);
        }

        /// <summary>
        /// Shows the record and field descriptions of the node selected in a child window.
        /// Either description may be null or empty.
        /// </summary>
        /// <param name="theSender">The child window</param>
        /// <param name="theArgs">The selected record and field</param>
        private void ChildNodeSelected(object theSender, NodeSelectedEventArgs theArgs)
        {
            string aRecordDescription = theArgs.RecordDescription == null ? "" : theArgs.RecordDescription;
            string aFieldDescription = theArgs.FieldDescription == null ? "" : theArgs.FieldDescription;

            myStatusBar.Text = (aRecordDescription + " " + aFieldDescription).Trim();
        }

        /// <summary>
        /// The description shown may belong to the closing window, so it is cleared.
        /// </summary>
        private void InfTreeFormClosing(object theSender, FormClosingEventArgs theArgs)
        {
            myStatusBar.Text = "";
        }

        private void BatchCSVFormClosing(object theSender, FormClosingEventArgs theArgs)
        {
            myBatchCSVForm = null;
            myStatusBar.Text = "";
        }

        private void BatchLMDFormClosing(object theSender, FormClosingEventArgs theArgs)
        {
            myBatchLMDForm = null;
        }

        #endregion // Event Handlers
    }
}
