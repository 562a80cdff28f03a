/*
 * Shows a list of rows as a read-only grid that fills the whole form. The constructor builds one
 * column per title, fills rows from the data list and binds the table to the grid under fixed
 * DataSet and table names. Closing the form raises the form's own FormClosing event with an empty
 * file name to its subscribers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SoftwareFX.ChartFX.Lite;

namespace MeldeNex.InfWorkshop
{
	public class GridForm : System.Windows.Forms.Form
	{
		// public event		for notification of Form will Close.
		public event FormClosingEventHandler FormClosing;
        public delegate void FormClosingEventHandler(Object theSender, FormClosingEventArgs theFormClosingEventArgs);

		#region	Constants
		private const string DataViewTitle	= " data view";
		private const string DataSetName		= "theDataSet";
		private const string DataTableName	= "theDataTable";
		private const string HelpFile			= "InfWorkshop.chm";
		#endregion

		#region	Fields
		private System.Windows.Forms.DataGrid myDataGrid;

		private System.ComponentModel.IContainer myComponents;
		private System.Windows.Forms.HelpProvider myHelpProvider;
		private System.Windows.Forms.ToolTip myToolTip;
		#endregion

		#region	Constructors

		/// <summary>
		/// The window title gets the data view suffix, and the grid is bound right after designer
		/// setup, so it is filled before the form can be shown.
		/// </summary>
		public GridForm(String theTitle, ArrayList theData, ArrayList theColumnTitles)
		{
			InitializeComponent();
	
			this.Text = theTitle + DataViewTitle;
			BindControls(theData, theColumnTitles);
		}
		#endregion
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
			this.myDataGrid = new System.Windows.Forms.DataGrid();
			this.myHelpProvider = new System.Windows.Forms.HelpProvider();
			this.myHelpProvider.HelpNamespace = HelpFile;
			this.myToolTip = new System.Windows.Forms.ToolTip(this.myComponents);
			((System.ComponentModel.ISupportInitialize)(this.myDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// myDataGrid
			// 
			this.myDataGrid.DataMember = "";
			this.myDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.myHelpProvider.SetShowHelp(this.myDataGrid, true);
			this.myHelpProvider.SetHelpNavigator(this.myDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.myHelpProvider.SetHelpKeyword(this.myDataGrid, "ViewInfDatHdrFiles/View_Inf_Dat_Hdr_Files.htm");
			this.myHelpProvider.SetHelpString(this.myDataGrid, "This represents the expanded view of the data.");
			this.myDataGrid.Location = new System.Drawing.Point(0, 0);
			this.myDataGrid.Name = "myDataGrid";
			this.myDataGrid.ReadOnly = true;
			this.myDataGrid.Size = new System.Drawing.Size(292, 273);
			this.myDataGrid.TabIndex = 1;
			//
			// GridForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.myDataGrid);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GridForm";
			this.Text = "GridForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GridFormClosing);
			((System.ComponentModel.ISupportInitialize)(this.myDataGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#region Binding helper methods

		/// <summary>
		/// Columns follow the title order with no explicit DataType; a title that is not a string
		/// makes the cast throw.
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

		private void FillTable(DataTable theDataTable, ArrayList theData, ArrayList theColumnTitles)
		{
			// The type of the first item decides the layout for every row; an empty list adds no
			// rows.
			if (theData.Count > 0 && theData[0] is string[])
			{
				for (int i = 0; i < theData.Count; i++)
				{
					DataRow myRow = theDataTable.NewRow();

					// Every item must be a string array, or this cast throws. Value j goes to
					// title j, so a row may not hold more values than there are titles; shorter
					// rows leave the remaining cells unset.
					string[] rowArray = (string[]) theData[i];
					for (int j = 0, columnCount = 1; j < rowArray.Length; j++, columnCount++)
					{
						myRow[(string) theColumnTitles[columnCount - 1]]= rowArray[j];
					}

					theDataTable.Rows.Add(myRow);
				}
			}
			else
			{
				for (int i = 0; i < theData.Count; i++)
				{
					DataRow myRow = theDataTable.NewRow();
					// Each item, whatever its type, becomes the single value of the first column;
					// any other columns stay unset.
					myRow[(string) theColumnTitles[0]]= theData[i];
					theDataTable.Rows.Add(myRow);
				}
			}
		}
		/// <summary>
		/// Binds the data based on the 2 list<ArrayList> and
		/// creates the columns in the DataGrid based on the title list arguments
		/// </summary>
		private void BindControls(ArrayList theData, ArrayList theColumnTitles)
		{
			// Both the DataSet and the table use the invariant culture, so culture-sensitive table
			// operations do not depend on the user's regional settings.
			DataSet myDataSet = new DataSet (DataSetName);
			myDataSet.Locale = CultureInfo.InvariantCulture;
			myDataSet.Tables.Add(new DataTable (DataTableName));
			DataTable myDataTable = myDataSet.Tables[DataTableName];
			myDataTable.Locale = CultureInfo.InvariantCulture;

			BuildTable(myDataTable, theColumnTitles);
			FillTable(myDataTable, theData, theColumnTitles);

			myDataGrid.SetDataBinding(myDataSet, DataTableName);
		}
		#endregion
		#region Form Closing Event Handlers
		
		/// <summary>
		/// The cancel argument is never set, so closing always goes ahead after subscribers are
		/// told.
		/// </summary>
		private void GridFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FormClosingEventArgs formClosingEventArgs = new FormClosingEventArgs("");
			this.FormClosing(this, formClosingEventArgs);
		}
		#endregion
	}

}
