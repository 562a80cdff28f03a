/*
 * Starts MainForm, opens files made by SampleFiles.Write, and reads the form's private tree view,
 * status bar and picture box through reflection to check what is shown. The index paths into the
 * tree rely on the HDR, INF, DAT order of the top nodes and on the file order of the INF records.
 */
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static MeldeNex.InfWorkshop.Tests.SampleFiles;

namespace MeldeNex.InfWorkshop.Tests
{
	public class StartTests
	{
		/// <summary>
		/// MainForm reads Inf.xml from Application.StartupPath, which under the test host is the
		/// host's folder, not this dll's; the shipped layout is copied there when missing.
		/// </summary>
		private static MainForm StartMainForm()
		{
			string aLayout = Path.Combine(Application.StartupPath, "Inf.xml");
			// The layout is copied only when it is missing, so a file already in that folder is
			// kept.
			if (!File.Exists(aLayout)) File.Copy(LayoutPath, aLayout, true);
			MainForm aForm = new MainForm();
			aForm.Show();
			return aForm;
		}

		[Fact]
		public void StartsAndOpensASampleOnlyOnce()
		{
			using (MainForm aForm = StartMainForm())
			{
				string anInf = Write(NewFolder(), "a");
				aForm.OpenFile(anInf);
				// Opening the same path a second time must not add another child window, as the
				// single-child assertion below checks.
				aForm.OpenFile(anInf);

				InfTreeForm aChild = Assert.IsType<InfTreeForm>(Assert.Single(aForm.MdiChildren));
				TreeView aTree = (TreeView)Get(aChild, "myTreeView");
				// The top nodes come in HDR, INF, DAT order, which the index paths in the other
				// tests rely on.
				Assert.Equal(new[] { "HDR File", "INF File", "DAT File" }, aTree.Nodes.Cast<TreeNode>().Select(n => n.Text));
			}
		}

		[Fact]
		public void SelectingAFieldShowsItsDescriptionInTheStatusBar()
		{
			using (MainForm aForm = StartMainForm())
			{
				aForm.OpenFile(Write(NewFolder(), "a"));
				TreeView aTree = (TreeView)Get(aForm.MdiChildren[0], "myTreeView");

				// This is INF File, its second record (record 1, index 1 in file order), third
				// field: the Mode field.
				aTree.SelectedNode = aTree.Nodes[1].Nodes[1].Nodes[2];

				Assert.Equal("Mode = 0 (Normal)", aTree.SelectedNode.Text);
				// The status bar joins the record's description and the field's description with a
				// space.
				Assert.Equal("Sample information Measurement mode", ((StatusBar)Get(aForm, "myStatusBar")).Text);
			}
		}

		[Fact]
		public void SelectingRecordsHdrFieldsAndTemporaryDataShowsTheirDescriptions()
		{
			using (MainForm aForm = StartMainForm())
			{
				string anInf = Write(NewFolder(), "a");
				File.WriteAllBytes(anInf, Bytes(File.ReadAllBytes(anInf), Record(-1, Bytes(Text("SPEC", 16), (byte)1, (byte)2))));
				aForm.OpenFile(anInf);
				TreeView aTree = (TreeView)Get(aForm.MdiChildren[0], "myTreeView");
				StatusBar aStatusBar = (StatusBar)Get(aForm, "myStatusBar");

				aTree.SelectedNode = aTree.Nodes[1].Nodes[1];
				Assert.Equal("Sample information", aStatusBar.Text);
				// This is the first field of the HDR node; for HDR fields the status bar puts the
				// file kind before the description.
				aTree.SelectedNode = aTree.Nodes[0].Nodes[0];
				Assert.Equal("HDR File: Number of parameters in each event", aStatusBar.Text);
				// A negative record is not in Inf.xml, so its field describes itself.
				aTree.SelectedNode = aTree.Nodes[1].Nodes[4].Nodes[1];
				Assert.Equal("Temporary Data RecordFieldDescriptions\\RecordTempInstrument_dataDescription.htm", aStatusBar.Text);
			}
		}

		[Fact]
		public void VersionDoubleClickShowsTheGroupPicture()
		{
			using (AboutForm aForm = new AboutForm())
			{
				PictureBox aPicture = (PictureBox)Get(aForm, "myPictureBox");
				Assert.NotNull(aPicture.Image);
				// Clearing the image first means the assertion after the call passes only if the
				// handler sets a picture again.
				aPicture.Image = null;

				// The private double-click handler is called directly with a null sender and null
				// arguments, as no real click is sent.
				typeof(AboutForm).GetMethod("myVersionLabel_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(aForm, new object[] { null, null });

				Assert.NotNull(aPicture.Image);
				// The 16-pixel placeholder is centred in the 600-wide panel.
				Assert.Equal(new[] { 16, 16, 292 }, new[] { aPicture.Width, aPicture.Height, aPicture.Left });
			}
		}
	}
}
