/*
 * Modal dialog for editing a property value as text. The constructor puts the value's ToString
 * into a text box and shows three things in labels: the value's runtime type, the owning instance
 * and the property's declared type. EditedValue returns whatever text is in the box when the
 * dialog closes. The OK and Cancel buttons carry DialogResult values, so clicking either one ends
 * a ShowDialog call with that result.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MeldeNex.InfFiles.Core;
using MeldeNex.InfWorkshop.FieldPropertyEditors;

namespace MeldeNex.InfWorkshop
    {
    /// <summary>
    /// Summary description for ObjectEditorForm.
    /// </summary>
    public class ObjectEditorForm : Form
        {
        /// <summary>
        /// The text typed into the form.
        /// </summary>
        public object EditedValue
            {
            get
                {
                // Always a string, whatever type was edited, so the caller must convert it back.
                return myValueTextBox.Text;
                }
            // set not provided
            }
        private System.ComponentModel.Container myComponents = null;
        private System.Windows.Forms.Button myOkButton;
        private System.Windows.Forms.Button myCancelButton;
		private System.Windows.Forms.TextBox myValueTextBox;
		private System.Windows.Forms.Label myValueTypeLabel;
		private System.Windows.Forms.Label myInstanceLabel;
		private System.Windows.Forms.Label myPropertyTypeLabel;

        /// <summary>
        /// Constructor.  Allows somesort of toString conversion to be shown.
        /// </summary>
        /// <param name="theValue">Value being edited</param>
		/// <param name="theContext">Context help to discern type of value</param>
        public ObjectEditorForm( object theValue, ITypeDescriptorContext theContext )
            {
            InitializeComponent();
			// Both arguments must be non-null, and theContext needs an Instance and a
			// PropertyDescriptor, because members are read from each without checks.
			myValueTextBox.Text = theValue.ToString();

			myValueTypeLabel.Text = theValue.GetType().ToString();
			myInstanceLabel.Text = theContext.Instance.ToString();
			myPropertyTypeLabel.Text = theContext.PropertyDescriptor.PropertyType.ToString();
            }

        /// <summary>
        /// Cleanup.
        /// </summary>
        /// <param name="disposing">Being disposed of.</param>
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
			this.myOkButton = new System.Windows.Forms.Button();
			this.myCancelButton = new System.Windows.Forms.Button();
			this.myValueTextBox = new System.Windows.Forms.TextBox();
			this.myValueTypeLabel = new System.Windows.Forms.Label();
			this.myInstanceLabel = new System.Windows.Forms.Label();
			this.myPropertyTypeLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// myOkButton
			// 
			this.myOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.myOkButton.Location = new System.Drawing.Point(192, 272);
			this.myOkButton.Name = "myOkButton";
			this.myOkButton.Size = new System.Drawing.Size(64, 32);
			this.myOkButton.TabIndex = 0;
			this.myOkButton.Text = "&OK";
			// 
			// myCancelButton
			// 
			this.myCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.myCancelButton.Location = new System.Drawing.Point(112, 272);
			this.myCancelButton.Name = "myCancelButton";
			this.myCancelButton.Size = new System.Drawing.Size(64, 32);
			this.myCancelButton.TabIndex = 1;
			this.myCancelButton.Text = "&Cancel";
			// 
			// myValueTextBox
			// 
			this.myValueTextBox.Location = new System.Drawing.Point(16, 16);
			this.myValueTextBox.Name = "myValueTextBox";
			this.myValueTextBox.Size = new System.Drawing.Size(256, 20);
			this.myValueTextBox.TabIndex = 2;
			this.myValueTextBox.Text = "myValueTextBox";
			// 
			// myValueTypeLabel
			// 
			this.myValueTypeLabel.Location = new System.Drawing.Point(16, 64);
			this.myValueTypeLabel.Name = "myValueTypeLabel";
			this.myValueTypeLabel.Size = new System.Drawing.Size(256, 48);
			this.myValueTypeLabel.TabIndex = 3;
			this.myValueTypeLabel.Text = "myValueTypeLabel";
			// 
			// myInstanceLabel
			// 
			this.myInstanceLabel.Location = new System.Drawing.Point(16, 120);
			this.myInstanceLabel.Name = "myInstanceLabel";
			this.myInstanceLabel.Size = new System.Drawing.Size(256, 48);
			this.myInstanceLabel.TabIndex = 4;
			this.myInstanceLabel.Text = "myInstanceLabel";
			// 
			// myPropertyTypeLabel
			// 
			this.myPropertyTypeLabel.Location = new System.Drawing.Point(16, 176);
			this.myPropertyTypeLabel.Name = "myPropertyTypeLabel";
			this.myPropertyTypeLabel.Size = new System.Drawing.Size(256, 48);
			this.myPropertyTypeLabel.TabIndex = 5;
			this.myPropertyTypeLabel.Text = "myPropertyTypeLabel";
			// 
			// ObjectEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 317);
			this.Controls.Add(this.myPropertyTypeLabel);
			this.Controls.Add(this.myInstanceLabel);
			this.Controls.Add(this.myValueTypeLabel);
			this.Controls.Add(this.myValueTextBox);
			this.Controls.Add(this.myCancelButton);
			this.Controls.Add(this.myOkButton);
			this.Name = "ObjectEditorForm";
			this.Text = "ObjectEditorForm";
			this.ResumeLayout(false);

		}
        }
    }
