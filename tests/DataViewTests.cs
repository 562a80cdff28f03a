using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using File = System.IO.File;
using MeldeNex.InfFiles.Core;
using Xunit;
using static MeldeNex.InfWorkshop.Tests.SampleFiles;

namespace MeldeNex.InfWorkshop.Tests
{
	public class DataViewTests
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		static TreeNode Node(TreeNodeCollection theNodes, string theTag)
		{
			foreach (TreeNode aNode in theNodes)
			{
				if (theTag.Equals(Convert.ToString(aNode.Tag))) return aNode;
				TreeNode aFound = Node(aNode.Nodes, theTag);
				if (aFound != null) return aFound;
			}
			return null;
		}

		/// <summary>Double-clicks the node tagged theTag under theParent's node and gives the window titled "... theTitle data view".</summary>
		static Form DoubleClick(Form theMdi, InfTreeForm theTree, string theParent, string theTag, string theTitle)
		{
			TreeView aView = (TreeView)Get(theTree, "myTreeView");
			TreeNode aParent = aView.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(theParent));
			aView.SelectedNode = Node(aParent.Nodes, theTag);
			typeof(InfTreeForm).GetMethod("TreeViewDoubleClick", Private).Invoke(theTree, new object[] { null, EventArgs.Empty });
			return theMdi.MdiChildren.Single(f => f.Text == theTree.Text + theTitle + " data view");
		}

		/// <summary>The column titles, then each row's cells as the grid gives them to the CSV export.</summary>
		static string[] Lines(Form theForm)
		{
			DataGrid aGrid = (DataGrid)Get(theForm, "myDataGrid");
			DataTable aTable = ((DataSet)aGrid.DataSource).Tables["theDataTable"];
			List<string> aLines = new List<string> { string.Join(",", aTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) };
			for (int j = 0; j < aTable.Rows.Count; j++)
				aLines.Add(string.Join(",", Enumerable.Range(0, aTable.Columns.Count).Select(i => aGrid[j, i].ToString())));
			return aLines.ToArray();
		}

		[Fact]
		public void DoubleClickOpensArraysPairsAndEventGroupsAsGrids()
		{
			string anInf = Write(NewFolder(), "a");
			Form anMdi = new Form { IsMdiContainer = true };
			anMdi.Show();
			// Wired as MainForm.OpenFile wires it.
			InfTreeForm aTree = new InfTreeForm(anInf, Parser()) { MdiParent = anMdi };
			aTree.NodeSelected += delegate { };
			aTree.FormClosing += delegate { };
			aTree.Show();
			try
			{
				Form aChart = DoubleClick(anMdi, aTree, "INF File", "2,0", " Record: 2 Field: Histogram");
				Assert.IsType<ChartGridForm>(aChart);
				Assert.True(((Control)Get(aChart, "myChart")).Visible);
				Assert.Equal(new[] { "X,Y", "0,1", "1,2", "2,3", "3,4", "4,5", "5,6", "6,7", "7,8" }, Lines(aChart));
				// A second double-click activates the open window instead of opening another.
				int aCount = anMdi.MdiChildren.Length;
				DoubleClick(anMdi, aTree, "INF File", "2,0", " Record: 2 Field: Histogram");
				Assert.Equal(aCount, anMdi.MdiChildren.Length);

				Form aLabels = DoubleClick(anMdi, aTree, "INF File", "2,1", " Record: 2 Field: Labels");
				Assert.IsType<GridForm>(aLabels);
				Assert.Equal(new[] { "Values", "L1        ", "L2        ", "L3        ", "L4        " }, Lines(aLabels));

				// Clicking Variable_values finds Variable_names by name; the window is titled by the names field.
				string[] aPairs = { "Names,Values", "DATA_TYPE#,1", "UNIT_TYPE#,1", "          ,0", "          ,0" };
				Form anInfPairs = DoubleClick(anMdi, aTree, "INF File", "3,5", " Record: 14 Field: Variable_names");
				Assert.Equal(aPairs, Lines(anInfPairs));
				Form anHdrPairs = DoubleClick(anMdi, aTree, "HDR File", "14,4", " Record: HDR Field: Variable_names");
				Assert.Equal(aPairs, Lines(anHdrPairs));
				// A bad HDR file's node reads "HDR File (Bad File)"; its fields open the same way.
				string aBad = Write(NewFolder(), "b");
				File.WriteAllBytes(System.IO.Path.ChangeExtension(aBad, ".hdr"), EventGroupBody(1000));
				InfTreeForm aBadTree = new InfTreeForm(aBad, Parser()) { MdiParent = anMdi };
				aBadTree.NodeSelected += delegate { };
				aBadTree.FormClosing += delegate { };
				aBadTree.Show();
				Assert.Equal(aPairs, Lines(DoubleClick(anMdi, aBadTree, "HDR File", "14,4", " Record: HDR Field: Variable_names")));

				Form aGroup = DoubleClick(anMdi, aTree, "DAT File", "0", " WBC");
				Assert.IsType<ChartGridForm>(aGroup);
				Assert.False(((Control)Get(aGroup, "myChart")).Visible);
				Assert.Equal(new[] { "Count,WBC.X     ,WBC.Y     ", "1,100,101", "2,200,201", "3,300,301", "4,400,401" }, Lines(aGroup));
			}
			finally
			{
				anMdi.Dispose();
			}
		}

		/// <summary>
		/// Right-clicks the INF field tagged theTag and, once its dialog is open, types theText
		/// into the Value row where the row lets one type, as the grid's text box hands it on,
		/// or with theDialog into the text box of the row's "..." dialog and presses OK.
		/// </summary>
		static void Edit(InfTreeForm theTree, string theTag, string theText, bool theDialog = false)
		{
			TreeView aView = (TreeView)Get(theTree, "myTreeView");
			TreeNode aNode = Node(aView.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("INF File")).Nodes, theTag);
			aNode.EnsureVisible();
			EventHandler aTyping = null;
			aTyping = delegate
			{
				PropertyForm aForm = Application.OpenForms.OfType<PropertyForm>().FirstOrDefault();
				if (aForm == null) return;
				Application.Idle -= aTyping;
				PropertyGrid aGrid = (PropertyGrid)Get(aForm, "myPropertyGrid");
				GridItem aRoot = aGrid.SelectedGridItem;
				while (aRoot.Parent != null) aRoot = aRoot.Parent;
				GridItem aValue = aRoot.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "Value");
				if (theDialog)
				{
					EventHandler anOk = null;
					anOk = delegate
					{
						ObjectEditorForm anEditor = Application.OpenForms.OfType<ObjectEditorForm>().FirstOrDefault();
						if (anEditor == null) return;
						Application.Idle -= anOk;
						((TextBox)Get(anEditor, "myValueTextBox")).Text = theText;
						((Button)Get(anEditor, "myOkButton")).PerformClick();
					};
					Application.Idle += anOk;
					aValue.Select();
					object aGridView = Get(aGrid, "property_grid_view");
					aGridView.GetType().GetMethod("DialogButtonClicked", Private).Invoke(aGridView, new object[] { null, EventArgs.Empty });
				}
				else if ((bool)aValue.GetType().GetProperty("IsEditable").GetValue(aValue, null))
					aValue.GetType().GetMethod("SetValue").Invoke(aValue, new object[] { theText, null });
				if (aForm.Visible) aForm.Close();
			};
			Application.Idle += aTyping;
			Rectangle aBounds = aNode.Bounds;
			typeof(InfTreeForm).GetMethod("TreeViewMouseDown", Private).Invoke(theTree,
				new object[] { null, new MouseEventArgs(MouseButtons.Right, 1, aBounds.X + 2, aBounds.Y + aBounds.Height / 2, 0) });
		}

		[Fact]
		public void AnEditedFieldReachesTheFile()
		{
			string anInf = Write(NewFolder(), "a");
			InfTreeForm aTree = new InfTreeForm(anInf, Parser());
			aTree.NodeSelected += delegate { };
			aTree.Show();
			try
			{
				Edit(aTree, "1,0", "EDITED");
				Edit(aTree, "1,1", "1234");
				Edit(aTree, "1,3", "37.25");
				Edit(aTree, "1,4", "70000");
				Edit(aTree, "1,5", "127");

				Sample aReread = new Sample(anInf, Parser());
				Assert.Equal("EDITED          ", aReread.GetInfField(1, "Sample_id").Value);
				Assert.Equal((short)1234, aReread.GetInfField(1, "Run_number").Value);
				Assert.Equal(37.25f, aReread.GetInfField(1, "Temperature").Value);
				Assert.Equal(70000, aReread.GetInfField(1, "Event_count").Value);
				Assert.Equal("Offset = 127", aReread.GetInfFieldDescriptions(1)[5]);
				Assert.True(aReread.GetInfRecordCRCStatus(1));

				// The row's "..." dialog hands its text back to the grid as well.
				Edit(aTree, "1,1", "4321", true);
				Assert.Equal((short)4321, new Sample(anInf, Parser()).GetInfField(1, "Run_number").Value);

				// A string longer than its 16 bytes is refused and the file keeps its bytes.
				byte[] aBefore = File.ReadAllBytes(anInf);
				Edit(aTree, "1,0", "SEVENTEEN-CHARS-X");
				Assert.Equal(aBefore, File.ReadAllBytes(anInf));
			}
			finally
			{
				aTree.Dispose();
			}
		}
	}
}
