using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using File = System.IO.File;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfWorkshop.FieldPropertyEditors;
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

		static PropertyForm Edit(Wrapper theWrapper, Sample theSample, int theField)
		{
			PropertyForm aForm = new PropertyForm(theWrapper, theSample, 1, theField);
			typeof(PropertyForm).GetMethod("PropertyGridPropertyValueChanged", Private).Invoke(aForm, new object[] { null, null });
			return aForm;
		}

		[Fact]
		public void AnEditedFieldReachesTheFile()
		{
			string anInf = Write(NewFolder(), "a");
			Sample aSample = new Sample(anInf, Parser());

			PropertyForm aForm = Edit(new Int16Value(aSample, 1, 1) { Value = 1234 }, aSample, 1);
			Assert.Equal(DialogResult.OK, aForm.DialogResult);
			aForm.Dispose();
			Edit(new StringValue(aSample, 1, 0) { Value = "EDITED" }, aSample, 0).Dispose();
			Edit(new ByteValue(aSample, 1, 5) { Value = 0x7F }, aSample, 5).Dispose();
			Edit(new SingleValue(aSample, 1, 3) { Value = 37.25f }, aSample, 3).Dispose();

			Sample aReread = new Sample(anInf, Parser());
			Assert.Equal((short)1234, aReread.GetInfField(1, "Run_number").Value);
			Assert.Equal("EDITED          ", aReread.GetInfField(1, "Sample_id").Value);
			Assert.Equal("Offset = 127", aReread.GetInfFieldDescriptions(1)[5]);
			Assert.Equal(37.25f, aReread.GetInfField(1, "Temperature").Value);
			Assert.True(aReread.GetInfRecordCRCStatus(1));

			// A string longer than its 16 bytes is refused and the file keeps its bytes.
			byte[] aBefore = File.ReadAllBytes(anInf);
			Exception anError = Assert.Throws<Exception>(() => new StringValue(aReread, 1, 0).Value = "SEVENTEEN-CHARS-X");
			Assert.Equal("String too long", anError.Message);
			Assert.Equal(aBefore, File.ReadAllBytes(anInf));
		}
	}
}
