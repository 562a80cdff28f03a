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
                return myValueTextBox.Text;
                }
            // set not provided
            }
        private System.ComponentModel.Container myComponents = null;
        private System.Windows.Forms.Button myCancelButton;
        private System.Windows.Forms.Button myCloseButton;
		private System.Windows.Forms.TextBox myValueTextBox;
		private System.Windows.Forms.Label myTypeLabel1;
		private System.Windows.Forms.Label myTypeLabel2;
		private System.Windows.Forms.Label myTypeLabel3;

        /// <summary>
        /// Constructor.  Allows somesort of toString conversion to be shown.
        /// </summary>
        /// <param name="theValue">Value being edited</param>
		/// <param name="theContext">Context help to discern type of value</param>
        public ObjectEditorForm( object theValue, ITypeDescriptorContext theContext )
            {
            InitializeComponent();
			// Throws when theValue is null; the caller passes the grid's current value straight
			// through.
			myValueTextBox.Text = theValue.ToString();

			// The labels show, in order, the runtime type of the value, the text of the object
			// that owns the property, and the declared property type.
			myTypeLabel1.Text = theValue.GetType().ToString();
			myTypeLabel2.Text = theContext.Instance.ToString();
			// Needs a context with a PropertyDescriptor, so the form cannot be built from a bare
			// value.
			myTypeLabel3.Text = theContext.PropertyDescriptor.PropertyType.ToString();
            }

        /// <summary>
        /// Cleanup.
        /// </summary>
        /// <param name="disposing">Being disposed of.</param>
        protected override void Dispose( bool disposing )
            {
            // Managed components are released only on an explicit Dispose, never from the
            // finalizer.
            if( disposing )
                {
                if (myComponents != null)
                    myComponents.Dispose();
                }
            base.Dispose( disposing );
            }

		private void InitializeComponent()
		{
			this.myCancelButton = new System.Windows.Forms.Button();
			this.myCloseButton = new System.Windows.Forms.Button();
			this.myValueTextBox = new System.Windows.Forms.TextBox();
			this.myTypeLabel1 = new System.Windows.Forms.Label();
			this.myTypeLabel2 = new System.Windows.Forms.Label();
			this.myTypeLabel3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// myCancelButton
			// 
			this.myCancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.myCancelButton.Location = new System.Drawing.Point(192, 272);
			this.myCancelButton.Name = "myCancelButton";
			this.myCancelButton.Size = new System.Drawing.Size(64, 32);
			this.myCancelButton.TabIndex = 0;
			this.myCancelButton.Text = "&OK";
			// 
			// myCloseButton
			// 
			this.myCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.myCloseButton.Location = new System.Drawing.Point(112, 272);
			this.myCloseButton.Name = "myCloseButton";
			this.myCloseButton.Size = new System.Drawing.Size(64, 32);
			this.myCloseButton.TabIndex = 1;
			this.myCloseButton.Text = "&Cancel";
			// 
			// myValueTextBox
			// 
			this.myValueTextBox.Location = new System.Drawing.Point(16, 16);
			this.myValueTextBox.Name = "myValueTextBox";
			this.myValueTextBox.Size = new System.Drawing.Size(256, 20);
			this.myValueTextBox.TabIndex = 2;
			this.myValueTextBox.Text = "myValueTextBox";
			// 
			// myTypeLabel1
			// 
			this.myTypeLabel1.Location = new System.Drawing.Point(16, 64);
			this.myTypeLabel1.Name = "myTypeLabel1";
			this.myTypeLabel1.Size = new System.Drawing.Size(256, 48);
			this.myTypeLabel1.TabIndex = 3;
			this.myTypeLabel1.Text = "myTypeLabel1";
			// 
			// myTypeLabel2
			// 
			this.myTypeLabel2.Location = new System.Drawing.Point(16, 120);
			this.myTypeLabel2.Name = "myTypeLabel2";
			this.myTypeLabel2.Size = new System.Drawing.Size(256, 48);
			this.myTypeLabel2.TabIndex = 4;
			this.myTypeLabel2.Text = "myTypeLabel2";
			// 
			// myTypeLabel3
			// 
			this.myTypeLabel3.Location = new System.Drawing.Point(16, 176);
			this.myTypeLabel3.Name = "myTypeLabel3";
			this.myTypeLabel3.Size = new System.Drawing.Size(256, 48);
			this.myTypeLabel3.TabIndex = 5;
			this.myTypeLabel3.Text = "myTypeLabel3";
			// 
			// ObjectEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 317);
			this.Controls.Add(this.myTypeLabel3);
			this.Controls.Add(this.myTypeLabel2);
			this.Controls.Add(this.myTypeLabel1);
			this.Controls.Add(this.myValueTextBox);
			this.Controls.Add(this.myCloseButton);
			this.Controls.Add(this.myCancelButton);
			this.Name = "ObjectEditorForm";
			this.Text = "ObjectEditorForm";
			this.ResumeLayout(false);

		}
        }
    }
