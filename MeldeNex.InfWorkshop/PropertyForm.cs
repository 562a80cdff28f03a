/*
 * Dialog that hosts a PropertyGrid over a Wrapper for one field of a Sample, chosen by record and
 * field index. Its result starts as Cancel. Any value change in the grid switches the result to OK
 * and writes the field's current value back to the sample through WriteField.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MeldeNex.InfFiles.Core;
using MeldeNex.InfWorkshop.FieldPropertyEditors;


namespace MeldeNex.InfWorkshop
	{
	/// <summary>
	/// Summary description for PropertyForm.
	/// </summary>
	public class PropertyForm : Form
		{
		private System.Windows.Forms.PropertyGrid myPropertyGrid;

		// Required designer variable.
		private System.ComponentModel.Container myComponents = null;
		private Sample mySample = null;
		/// <summary>
		/// Both indexes are set in the constructor and passed unchanged to GetInfField and
		/// WriteField.
		/// </summary>
		private int myRecordIndex = -1;
		private int myFieldIndex = -1;


		public PropertyForm( Wrapper theWrapper, Sample theSample, int theRecordIndex, int theFieldIndex )
			{
			InitializeComponent();

			mySample = theSample;
			myRecordIndex = theRecordIndex;
			myFieldIndex = theFieldIndex;

			this.Text = "Field Information";

			myPropertyGrid.SelectedObject = theWrapper;
			// Stays Cancel unless a property changes, so closing the form without edits reports
			// that nothing changed.
			this.DialogResult = DialogResult.Cancel;
			}

		protected override void Dispose( bool disposing )
			{
			if( disposing )
				{
				if (myComponents != null)
					myComponents.Dispose();
				}
			base.Dispose( disposing );
			}


		private void InitializeComponent()
		{
			this.myPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// myPropertyGrid
			// 
			this.myPropertyGrid.CommandsVisibleIfAvailable = true;
			this.myPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myPropertyGrid.LargeButtons = false;
			this.myPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.myPropertyGrid.Location = new System.Drawing.Point(0, 0);
			this.myPropertyGrid.Name = "myPropertyGrid";
			this.myPropertyGrid.Size = new System.Drawing.Size(292, 273);
			this.myPropertyGrid.TabIndex = 0;
			this.myPropertyGrid.Text = "PropertyGrid";
			this.myPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.myPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.myPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGridPropertyValueChanged);
			// 
			// PropertyForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.myPropertyGrid);
			this.Name = "PropertyForm";
			this.Text = "PropertyForm";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Fired whenever the data changes.
		/// </summary>
		/// <param name="s">Object causing event</param>
		/// <param name="e">Event member data</param>
		private void PropertyGridPropertyValueChanged( object s, PropertyValueChangedEventArgs e)
			{
			this.DialogResult = DialogResult.OK;
			// The wrapper has set the field's value; write it to the INF file with a fresh CRC.
			mySample.WriteField(myRecordIndex, myFieldIndex, mySample.GetInfField(myRecordIndex, myFieldIndex).Value);
			}
		}
	}
