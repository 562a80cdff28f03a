/*
 * Shows a jagged array of doubles as a read-only grid and, if asked, as a scatter chart beside it.
 * The constructor copies the rows into one DataTable bound to the grid. The chart then reads its
 * values back out of the grid cells, so the binding must exist before any redraw. When the chart
 * is shown, moving the current cell redraws it. A context menu shared by the grid and chart writes
 * the grid to a CSV file, and closing the form raises the form's own FormClosing event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using MeldeNex.InfWorkshop;

namespace MeldeNex.InfWorkshop
{
	public class ChartGridForm : System.Windows.Forms.Form
	{
		// public event		for notification of Form will Close.
		public event FormClosingEventHandler FormClosing;
        public delegate void FormClosingEventHandler(Object theSender, FormClosingEventArgs theFormClosingEventArgs);

		private const string HelpFile	= "InfWorkshop.chm";

		private SoftwareFX.ChartFX.Lite.Chart myChart;
		private System.Windows.Forms.DataGrid myDataGrid;

		private System.ComponentModel.IContainer myComponents;
		private System.Windows.Forms.SaveFileDialog mySaveFileDialog;
		private System.Windows.Forms.ContextMenu myContextMenuGrid;
		private System.Windows.Forms.MenuItem myMenuItemExportToCSV;
		private System.Windows.Forms.HelpProvider myHelpProvider;
		private System.Windows.Forms.ToolTip myToolTip;

		// flag to ignore datagrid current cell callbacks while the chart is being initialized.
		private bool myInitializing = true;
		private bool myDisplayChart = false;

		/// <summary>
		/// Binding comes first because InitChart reads the bound grid. With theDisplayChart false,
		/// the chart is hidden and undocked, and the grid fills the client area instead of keeping
		/// its fixed 216-pixel width.
		/// </summary>
		public ChartGridForm(String theTitle, Double[][] theData, ArrayList theColumnTitles, bool theDisplayChart)
		{
			InitializeComponent();
	
			this.Text = theTitle + " data view";
			BindControls(theData, theColumnTitles);
			myDisplayChart = theDisplayChart;
			if (myDisplayChart)
			{
				InitChart();
			} 
			else
			{
				myChart.Visible = false;
				myChart.Dock = System.Windows.Forms.DockStyle.None;
				myDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			}
		}
		#region Misc Supporting Methods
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
		#endregion	
		#region InitializeComponent()
		//Required method for Designer support - do not modify
		//the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.myComponents = new System.ComponentModel.Container();
			this.myContextMenuGrid = new System.Windows.Forms.ContextMenu();
			this.myMenuItemExportToCSV = new System.Windows.Forms.MenuItem();
			this.myDataGrid = new System.Windows.Forms.DataGrid();
			this.mySaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.myHelpProvider = new System.Windows.Forms.HelpProvider();
			this.myHelpProvider.HelpNamespace = HelpFile;
			this.myToolTip = new System.Windows.Forms.ToolTip(this.myComponents);
			((System.ComponentModel.ISupportInitialize)(this.myDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// myChart
			// 
			this.myChart = new SoftwareFX.ChartFX.Lite.Chart();
			this.myChart.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.myChart.ContextMenu = this.myContextMenuGrid;
			this.myChart.Gallery = SoftwareFX.ChartFX.Lite.Gallery.Scatter;
			this.myChart.Location = new System.Drawing.Point(216, 0);
			this.myChart.Name = "myChart";
			this.myChart.NSeries = 1;
			this.myChart.Size = new System.Drawing.Size(424, 445);
			this.myChart.TabIndex = 1;
			this.myChart.ToolBar = true;
			this.myHelpProvider.SetShowHelp(this.myChart, true);
			this.myHelpProvider.SetHelpNavigator(this.myChart, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpKeyword(this.myChart, "ViewInfDatHdrFiles/View_Inf_Dat_Hdr_Files.htm");
			this.myHelpProvider.SetHelpString(this.myChart, "Right click this area to export data to a CSV file.");
			// 
			// myContextMenuGrid
			// 
			this.myContextMenuGrid.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.myMenuItemExportToCSV});
			// 
			// myMenuItemExportToCSV
			// 
			this.myMenuItemExportToCSV.Index = 0;
			this.myMenuItemExportToCSV.Text = "E&xport to CSV";
			this.myMenuItemExportToCSV.Click += new System.EventHandler(this.MenuItemExportToCSVClick);
			// 
			// myDataGrid
			// 
			this.myDataGrid.AllowSorting = false;
			this.myDataGrid.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left;
			this.myDataGrid.ContextMenu = this.myContextMenuGrid;
			this.myDataGrid.DataMember = "";
			this.myDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.myHelpProvider.SetHelpNavigator(this.myDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpKeyword(this.myDataGrid, "ViewInfDatHdrFiles/View_Inf_Dat_Hdr_Files.htm");
			this.myHelpProvider.SetHelpString(this.myDataGrid, "Right click this area to export data to a CSV file.");
			this.myDataGrid.Location = new System.Drawing.Point(0, 0);
			this.myDataGrid.Name = "myDataGrid";
			this.myDataGrid.ReadOnly = true;
			this.myHelpProvider.SetShowHelp(this.myDataGrid, true);
			this.myDataGrid.Size = new System.Drawing.Size(216, 445);
			this.myDataGrid.TabIndex = 0;
			this.myToolTip.SetToolTip(this.myDataGrid, "The data");
			this.myDataGrid.CurrentCellChanged += new System.EventHandler(this.DataGridCurrentCellChanged);
			// 
			// mySaveFileDialog
			// 
			this.mySaveFileDialog.DefaultExt = "csv";
			this.mySaveFileDialog.FileName = "datcontents.csv";
			this.mySaveFileDialog.Filter = "CSV files|*.csv|All files|*.*";
			//
			// ChartGridForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 445);
			this.Controls.Add(this.myDataGrid);
			this.Controls.Add(this.myChart);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartGridForm";
			this.Text = "ChartGridForm";
			this.myToolTip.SetToolTip(this, "Chart");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ChartGridFormClosing);
			((System.ComponentModel.ISupportInitialize)(this.myDataGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#region Binding helper methods

		/// <summary>
		/// Adds one column per title in list order, with no explicit DataType; a title that is not
		/// a string makes the cast throw.
		/// </summary>
		private void BuildTable(DataTable theDataTable, ArrayList theColumnTitles)
		{
			for (int i = 0; i < theColumnTitles.Count; i ++)
			{
				DataColumn myColumn = new DataColumn();
				myColumn.ColumnName = (string)theColumnTitles[i];
				theDataTable.Columns.Add(myColumn);
			}
		}

		private void FillTable(DataTable theDataTable, Double[][] theData, ArrayList theColumnTitles)
		{
			for (int i = 0; i < theData.Length; i++)
			{
				DataRow myRow = theDataTable.NewRow();

				// j and columnCount - 1 are always equal, so value j of a row lands in title j.
				// The bound comes from the first row, so every row needs at least that many values
				// and there must be at least as many titles.
				for (int j = 0, columnCount = 1; j < theData[0].Length; j++, columnCount++)
				{
					myRow[(string) theColumnTitles[columnCount - 1]]= theData[i][j];
				}

				theDataTable.Rows.Add(myRow);
			}
		}
		/// <summary>
		/// Binds the data array and
		/// creates the columns in the DataGrid based on the title list arguments
		/// </summary>
		private void BindControls(Double[][] theData, ArrayList theColumnTitles)
		{
			DataSet myDataSet = new DataSet ("theDataSet");
			myDataSet.Locale = CultureInfo.InvariantCulture;
			myDataSet.Tables.Add(new DataTable ("theDataTable"));
			DataTable myDataTable = myDataSet.Tables["theDataTable"];
			myDataTable.Locale = CultureInfo.InvariantCulture;

			BuildTable(myDataTable, theColumnTitles);
			FillTable(myDataTable, theData, theColumnTitles);

			myDataGrid.SetDataBinding(myDataSet, "theDataTable");
		}

		/// <summary>
		/// Grid column 0 is left out. Each remaining column j becomes chart series j, with one
		/// point per row read from grid cell [row, j + 1]; for example, 4 columns and 10 rows give
		/// 3 series of 10 points. If every such cell is zero the chart is hidden, and nothing here
		/// makes it visible again.
		/// </summary>
		private void RedrawChart()
		{
			bool hasNonZeroData = false;
			DataSet theDataSet = (DataSet) myDataGrid.DataSource;
			int numRows = theDataSet.Tables["theDataTable"].Rows.Count;
			for (int j = 0; j < theDataSet.Tables["theDataTable"].Columns.Count - 1; j++) 
			{
				for (int i = 0; i < numRows; i++)
				{
					if (double.Parse((string) myDataGrid[i, j + 1], CultureInfo.CurrentCulture) != 0)
					{
						hasNonZeroData = true;
					}
				}
			}
			if (hasNonZeroData)
			{
				// Values must be set between OpenData and CloseData; RecalcScale then recomputes
				// the scale for the new values.
				myChart.OpenData(SoftwareFX.ChartFX.Lite.COD.Values, theDataSet.Tables["theDataTable"].Columns.Count - 1, numRows);
				for (int j = 0; j < theDataSet.Tables["theDataTable"].Columns.Count - 1; j++) 
				{
					for (int i = 0; i < numRows; i++)
					{
						myChart.Value[j,i] = double.Parse((string) myDataGrid[i, j + 1], CultureInfo.CurrentCulture);
					}
				}
				myChart.CloseData(SoftwareFX.ChartFX.Lite.COD.Values);
				myChart.RecalcScale();
			}
			else
			{
				myChart.Visible = false;
			}
		}
		/// <summary>
		/// Clears myInitializing only after the first draw, so cell changes raised by binding or
		/// that draw do not cause an extra redraw.
		/// </summary>
		private void InitChart()
		{
			RedrawChart();
			
			myInitializing = false;
		}
		#endregion

		#region Header Click Event handlers

		private void DataGridCurrentCellChanged(object sender, System.EventArgs e)
		{
			// When the chart is not displayed, InitChart never runs and myInitializing stays true;
			// the myDisplayChart test covers that case too.
			if (myInitializing || !myDisplayChart)
			{
				return;
			}
			RedrawChart();
		}

		#endregion

		#region Export Methods

		/// <summary>
		/// Writes one line per row with every column, including column 0, joined by commas without
		/// quoting, and overwrites an existing file. The finally block closes the writer even if
		/// reading a cell throws, and the message box appears only after a full write.
		/// </summary>
		private void ExportCSV()
		{
			if (mySaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				DataSet theDataSet = (DataSet) myDataGrid.DataSource;
            
				string data = "";
	
				StreamWriter writer = new StreamWriter(mySaveFileDialog.FileName, false);

				try
				{
					for (int j = 0; j < theDataSet.Tables["theDataTable"].Rows.Count; j++)
					{
						for (int i = 0; i < theDataSet.Tables["theDataTable"].Columns.Count; i ++)
						{
							if (i == 0)
							{
								data = myDataGrid[j, i].ToString();
							}
							else
							{
								data = data + "," + myDataGrid[j, i].ToString();
							}
						}
						writer.WriteLine(data);
					}
				}
				finally
				{
					writer.Close();
				}
				MessageBox.Show("File written", System.Windows.Forms.Application.ProductName);
			}
		}
		#endregion
		#region Context Menu Events

		private void MenuItemExportToCSVClick(object sender, System.EventArgs e)
		{
			ExportCSV();
		}

		#endregion

		#region Form Closing Event Handlers
		
		/// <summary>
		/// Raises FormClosing with an empty file name; the cancel argument is never set, so closing
		/// goes ahead.
		/// </summary>
		private void ChartGridFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FormClosingEventArgs formClosingEventArgs = new FormClosingEventArgs("");
			this.FormClosing(this, formClosingEventArgs);
		}

		#endregion
	}
	#region FormClosingEventArgs Class
	/// <summary>
	/// Implementation of the EventArgs Class for the public event FormClosing
	/// event generate from the form close event.
	/// </summary>
	public class FormClosingEventArgs : EventArgs
	{
		private string myFilename = "";

		public FormClosingEventArgs(string theFilename)
		{
			myFilename = theFilename;
		}
		/// <summary>
		/// Relative file name associated with the chart/grid form.  
		/// (for example inffilename.inf or datfilename.dat)
		/// </summary>
		public string Filename
		{
			get
			{
				return myFilename;
			}
		}
	}
	#endregion

}
