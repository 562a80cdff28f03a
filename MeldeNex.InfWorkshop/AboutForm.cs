/*
 * Shows a fixed-size About dialog with the product heading, a designer-resource picture and the
 * running application version, and its OK button both accepts and cancels. Double-clicking the
 * version label runs LoadPicture, which swaps in an image from a separate resource set, resizes
 * the picture box to that image, centres it horizontally in the panel and replaces the heading
 * text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MeldeNex.InfWorkshop
{
	public class AboutForm : Form
	{
		private Button myOkButton;
		private Panel myPanel;
		private Label myCompanyNameLabel;
		private System.Windows.Forms.PictureBox myPictureBox;
		private System.Windows.Forms.Label myVersionCaptionLabel;
		private System.Windows.Forms.Label myVersionLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container myComponents = null;

		public AboutForm()
		{
			InitializeComponent();
			// Replaces the designer placeholder text with the running product version.
			this.myVersionLabel.Text = Application.ProductVersion; 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( myComponents != null )
				{
					myComponents.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
			this.myOkButton = new System.Windows.Forms.Button();
			this.myPanel = new System.Windows.Forms.Panel();
			this.myCompanyNameLabel = new System.Windows.Forms.Label();
			this.myPictureBox = new System.Windows.Forms.PictureBox();
			this.myVersionCaptionLabel = new System.Windows.Forms.Label();
			this.myVersionLabel = new System.Windows.Forms.Label();
			this.myPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// myOkButton
			// 
			this.myOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.myOkButton.Location = new System.Drawing.Point(520, 352);
			this.myOkButton.Name = "myOkButton";
			this.myOkButton.Size = new System.Drawing.Size(72, 32);
			this.myOkButton.TabIndex = 2;
			this.myOkButton.Text = "&OK";
			// 
			// myPanel
			// 
			this.myPanel.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
			this.myPanel.Controls.Add(this.myCompanyNameLabel);
			this.myPanel.Controls.Add(this.myPictureBox);
			this.myPanel.Location = new System.Drawing.Point(0, 8);
			this.myPanel.Name = "myPanel";
			this.myPanel.Size = new System.Drawing.Size(600, 328);
			this.myPanel.TabIndex = 5;
			// 
			// myCompanyNameLabel
			// 
			this.myCompanyNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.myCompanyNameLabel.Location = new System.Drawing.Point(16, 16);
			this.myCompanyNameLabel.Name = "myCompanyNameLabel";
			this.myCompanyNameLabel.Size = new System.Drawing.Size(568, 32);
			this.myCompanyNameLabel.TabIndex = 3;
			this.myCompanyNameLabel.Text = "MeldeNex InfWorkshop";
			this.myCompanyNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// myPictureBox
			// 
			this.myPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("myPictureBox.Image")));
			this.myPictureBox.Location = new System.Drawing.Point(248, 104);
			this.myPictureBox.Name = "myPictureBox";
			this.myPictureBox.Size = new System.Drawing.Size(88, 104);
			this.myPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.myPictureBox.TabIndex = 2;
			this.myPictureBox.TabStop = false;
			// 
			// myVersionCaptionLabel
			// 
			this.myVersionCaptionLabel.Location = new System.Drawing.Point(8, 352);
			this.myVersionCaptionLabel.Name = "myVersionCaptionLabel";
			this.myVersionCaptionLabel.Size = new System.Drawing.Size(48, 24);
			this.myVersionCaptionLabel.TabIndex = 8;
			this.myVersionCaptionLabel.Text = "Version";
			// 
			// myVersionLabel
			// 
			this.myVersionLabel.Location = new System.Drawing.Point(64, 352);
			this.myVersionLabel.Name = "myVersionLabel";
			this.myVersionLabel.Size = new System.Drawing.Size(96, 24);
			this.myVersionLabel.TabIndex = 7;
			this.myVersionLabel.Text = "label2";
			this.myVersionLabel.DoubleClick += new System.EventHandler(this.myVersionLabel_DoubleClick);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.myOkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.myOkButton;
			this.ClientSize = new System.Drawing.Size(602, 391);
			this.Controls.Add(this.myVersionCaptionLabel);
			this.Controls.Add(this.myVersionLabel);
			this.Controls.Add(this.myPanel);
			this.Controls.Add(this.myOkButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AboutForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AboutForm";
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.myPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void AboutForm_Load(object sender, System.EventArgs e)
		{

		}

		private void LoadPicture()
		{
			System.Reflection.Assembly assembly = this.GetType().Assembly;
			// This base name is a different resource set from the designer's AboutForm resources,
			// so the "Group" image must be embedded under it; an absent resource set makes
			// GetObject throw MissingManifestResourceException.
			System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("MeldeNex.InfWorkshop.InfWorkshop" , assembly);
			System.Drawing.Image groupImage  = (System.Drawing.Image) resourceManager.GetObject("Group");

			myPictureBox.Image = groupImage;
			// AutoSize must come before the centering, so the Width read below is the new image's
			// width.
			myPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
			//center the image
			myPictureBox.Top = myCompanyNameLabel.Top + 40;
			// With the 600-wide panel, a 200-wide image gets Left = 300 - 100 = 200.
			myPictureBox.Left = myPanel.Width /2 - myPictureBox.Width / 2;
			// The doubled ampersand shows as one, since a label otherwise takes a single ampersand
			// as a mnemonic prefix.
			myCompanyNameLabel.Text = "Clinical Cellular Analysis Algorithm Research && Development";
		}

		/// <summary>
		/// The only caller of LoadPicture, so each double-click reloads the image and recomputes
		/// its position.
		/// </summary>
		private void myVersionLabel_DoubleClick(object sender, System.EventArgs e)
		{
			this.LoadPicture();
		}

	}
}
