/*
 * Drives the batch CSV and batch LMD export forms directly, reading and setting their private
 * fields and invoking their private methods by reflection, so no file pickers or message boxes are
 * needed. Each test writes sample files into a fresh temp folder with the SampleFiles helpers and
 * builds a form with the layout parser. It ticks tree nodes to choose fields or event groups, then
 * checks the written output line by line or byte by byte. The LMD tests share LmdForm to set up a
 * ready form and Export to write an .lmd file and split it into text and data segments after
 * checking its header offsets.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using File = System.IO.File;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfFiles.Utilities;
using MeldeNex.InfWorkshop.DirectoryControls;
using Xunit;
using static MeldeNex.InfWorkshop.Tests.SampleFiles;

namespace MeldeNex.InfWorkshop.Tests
{
	public class BatchExportTests
	{
		/// <summary>
		/// Only non-public instance members are found; for any other member GetMethod returns null
		/// and the Invoke in Call throws.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// An exception thrown inside the invoked method arrives wrapped in a
		/// TargetInvocationException.
		/// </summary>
		static object Call(object theObject, string theName, params object[] theArgs)
		{
			return theObject.GetType().GetMethod(theName, Private).Invoke(theObject, theArgs);
		}

		/// <summary>
		/// The file list and output box live inside the form's input files list control, two
		/// private fields deep.
		/// </summary>
		static object Files(Form theForm, string theControl)
		{
			return Get(Get(theForm, "myInputFilesListControl"), theControl);
		}

		/// <summary>Ticks the named field nodes of record theId and gives the last one.</summary>
		static TreeNode Tick(BatchCSVForm theForm, string theId, params string[] theFields)
		{
			// Single throws when no record node, or more than one, carries the text, so a renamed
			// or duplicated record fails the test here.
			TreeNode aRecord = ((TreeView)Get(theForm, "myFileTreeView")).Nodes.Cast<TreeNode>().Single(n => n.Text == "Record " + theId);
			TreeNode aNode = null;
			// Each named field under the record is checked; aNode ends as the last one, or null if
			// no field is given.
			foreach (string aField in theFields) (aNode = aRecord.Nodes.Cast<TreeNode>().Single(n => n.Text == aField)).Checked = true;
			return aNode;
		}

		[Fact]
		public void BatchCsvWritesOneHeadingAndOneRowPerFile()
		{
			string aFolder = NewFolder();
			// a and b differ only in sample id, so each row shows which file it came from.
			string a = Write(aFolder, "a", "SAMPLE-A"), b = Write(aFolder, "b", "SAMPLE-B");
			// c has no record 1, so both its cells are empty.
			string c = Path.Combine(aFolder, "c.inf");
			File.WriteAllBytes(c, Record(2, Histogram()));
			string anOutput = Path.Combine(aFolder, "out.csv");
			using (BatchCSVForm aForm = new BatchCSVForm(Parser()))
			{
				ListBox aList = (ListBox)Files(aForm, "myFilesListBox");
				aList.Items.AddRange(new object[] { a, b, c });
				// Offset is the first field of revision 2, so its node carries field number 5.
				Tick(aForm, "1", "Sample_id", "Offset");

				// DoExportFile reports success as a bool.
				Assert.True((bool)Call(aForm, "DoExportFile", anOutput));

				// Sample_id is 16 space-padded bytes, so its cells keep trailing spaces; 255 is
				// the offset byte SampleInformation writes.
				Assert.Equal(new[] {
					"FILENAME,Record1[0].Sample_id,Record1[0].Offset",
					a + ",SAMPLE-A        ,255",
					b + ",SAMPLE-B        ,255",
					c + ",," }, File.ReadAllLines(anOutput));

				// A listed file that is gone fails the export, and the output file is closed again.
				aList.Items.Add(Path.Combine(aFolder, "gone.inf"));
				// ThrowsAny is used because the failure comes back wrapped by reflection, not as
				// its own type.
				Assert.ThrowsAny<Exception>(() => Call(aForm, "DoExportFile", anOutput));
				// This write succeeds only if the failed export released the output file.
				File.WriteAllText(anOutput, "");
			}
		}

		[Fact]
		public void BatchCsvVerticalDumpHasOneRowPerElement()
		{
			string aFolder = NewFolder();
			string a = Write(aFolder, "a");
			using (BatchCSVForm aForm = new BatchCSVForm(Parser()))
			{
				// Record 2 is ticked first, yet the heading puts Record1 first, so column order
				// does not follow tick order.
				Tick(aForm, "2", "Histogram", "Labels");
				Tick(aForm, "1", "Sample_id");
				ArrayList anIndexes = (ArrayList)Call(aForm, "GetRecordFieldIndexes");
				Sample aSample = new Sample(a, Parser());

				// Rows run to the longest array; a shorter one leaves empty cells and a scalar repeats.
				string[] aLines = Call(aForm, "DumpSampleVertically", aSample, anIndexes, 0).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
				Assert.Equal(new[] {
					"FILENAME,INDEX,Record1[0].Sample_id,Record2[0].Histogram,Record2[0].Labels",
					a + ",0,SAMPLE-0001     ,1,L1        ",
					a + ",1,SAMPLE-0001     ,2,L2        ",
					a + ",2,SAMPLE-0001     ,3,L3        ",
					a + ",3,SAMPLE-0001     ,4,L4        ",
					a + ",4,SAMPLE-0001     ,5,",
					a + ",5,SAMPLE-0001     ,6,",
					a + ",6,SAMPLE-0001     ,7,",
					a + ",7,SAMPLE-0001     ,8,",
					"" }, aLines);
				// Later samples get no heading.
				Assert.StartsWith(a + ",0,", Call(aForm, "DumpSampleVertically", aSample, anIndexes, 1).ToString());
			}
		}

		[Fact]
		public void BatchCsvExportNeedsAFileAnOutputFolderAndATick()
		{
			string aFolder = NewFolder();
			using (BatchCSVForm aForm = new BatchCSVForm(Parser()))
			{
				Button anExport = (Button)Get(aForm, "myConvertButton");
				TextBox anOutput = (TextBox)Files(aForm, "myOutputTextBox");
				// The tick is in place before any file is listed, so the first check shows a file
				// is still required.
				TreeNode aTick = Tick(aForm, "1", "Run_number");
				anOutput.Text = Path.Combine(aFolder, "out.csv");
				Assert.False(anExport.Enabled);

				((ListBox)Files(aForm, "myFilesListBox")).Items.Add(Write(aFolder, "a"));
				// An output path in a folder that does not exist keeps the button disabled.
				anOutput.Text = Path.Combine(aFolder, "missing", "out.csv");
				Assert.False(anExport.Enabled);
				anOutput.Text = Path.Combine(aFolder, "out.csv");
				Assert.True(anExport.Enabled);

				aTick.Checked = false;
				Assert.False(anExport.Enabled);
			}
		}

		/// <summary>A Batch LMD form holding theFolder/a.dat with its WBC group ticked.</summary>
		static BatchLMDForm LmdForm(string theFolder)
		{
			BatchLMDForm aForm = new BatchLMDForm(Parser());
			((ListBox)Files(aForm, "myFilesListBox")).Items.Add(Path.ChangeExtension(Write(theFolder, "a"), ".dat"));
			// Reports a count of 1 to the form before the export button is checked.
			aForm.OnFilesListBoxCountChanged(null, 1);
			((TextBox)Files(aForm, "myOutputTextBox")).Text = theFolder;
			((TreeView)Get(aForm, "myDataListTreeView")).Nodes.Cast<TreeNode>().Single(n => n.Text == "WBC").Checked = true;
			Assert.True(((Button)Get(aForm, "myExportButton")).Enabled);
			return aForm;
		}

		/// <summary>Runs exportButton_Click's body (it ends in a MessageBox), checks the header offsets and gives the text and data sections.</summary>
		static Tuple<string, byte[]> Export(BatchLMDForm theForm, string theFolder)
		{
			// The Datalist is rebuilt from the first selected file and sample; LMDWriter writes
			// its file when constructed.
			ArrayList aFiles = ((InputFilesListControl)Get(theForm, "myInputFilesListControl")).SelectedFiles;
			Sample aSample = (Sample)((ArrayList)Get(theForm, "mySelectedSamples"))[0];
			Datalist aList = new Datalist("WBC", (string)aFiles[0], aSample.GetEventGroups("WBC"));
			new LMDWriter(aList, theFolder, ((CheckBox)Get(theForm, "myCheckBoxAutoScale")).Checked, (int)Get(theForm, "myScaleBits"));

			// The output name is the input's base name, an underscore and the group name.
			byte[] aBytes = File.ReadAllBytes(Path.Combine(theFolder, "a_WBC.lmd"));
			// 58 bytes: a 10-character version, then six 8-character offsets.
			string aHeader = Encoding.ASCII.GetString(aBytes, 0, 58);
			Assert.Equal("FCS2.0    ", aHeader.Substring(0, 10));
			// The offsets are text start, text end, data start, data end, analysis start and
			// analysis end, all inclusive.
			int[] anOffsets = Enumerable.Range(0, 6).Select(i => int.Parse(aHeader.Substring(10 + 8 * i, 8).Trim())).ToArray();
			Assert.Equal(122, anOffsets[0]);
			Assert.Equal(anOffsets[1] + 1, anOffsets[2]);
			Assert.Equal(anOffsets[3] + 1, anOffsets[4]);
			// The analysis segment is the one zero byte after the data, the file's last byte.
			Assert.Equal(aBytes.Length - 1, anOffsets[4]);
			Assert.Equal(aBytes.Length - 1, anOffsets[5]);
			// Length is end minus start plus 1, with the start at 122.
			string aText = Encoding.ASCII.GetString(aBytes, 122, anOffsets[1] - 121);
			Assert.StartsWith("!$BYTEORD!1,2!$MODE!L!$DATATYPE!I!$TOT!4!$PAR!2!$P1N!WBC.X!", aText);
			// The data segment is taken including its end offset.
			return Tuple.Create(aText, aBytes.Skip(anOffsets[2]).Take(anOffsets[3] - anOffsets[2] + 1).ToArray());
		}

		[Fact]
		public void BatchLmdWritesHeaderTextAndEventValues()
		{
			string aFolder = NewFolder();
			using (BatchLMDForm aForm = LmdForm(aFolder))
			{
				Tuple<string, byte[]> anLmd = Export(aForm, aFolder);
				// Without auto scale the 16-bit values keep a range of 65536 in 16 bits.
				Assert.Contains("$P1R!65536!$P1B!16!$P2N!WBC.Y!$P2R!65536!$P2B!16!", anLmd.Item1);
				Assert.Contains("$BTIM!10:00:00!$ETIM!10:00:13!", anLmd.Item1);
				// $DATE is the export day, so the expected text is built at run time.
				Assert.Contains("$DATE!" + DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + "!$FIL!a.dat!$SYS!WIN32 on WINNT!$INST!MeldeNex Inc!$OP!SERV!", anLmd.Item1);
				// The data equals the .dat bytes: 4 events × 2 parameters × 2 bytes = 16 bytes.
				Assert.Equal(DatValues(4), anLmd.Item2);
			}
		}

		[Fact]
		public void AutoScaleWritesTheBitsChosenInTheComboBox()
		{
			string aFolder = NewFolder();
			using (BatchLMDForm aForm = LmdForm(aFolder))
			{
				((CheckBox)Get(aForm, "myCheckBoxAutoScale")).Checked = true;
				Tuple<string, byte[]> anLmd = Export(aForm, aFolder);
				// $PnB is the width a value takes: 12 bits in two bytes.
				Assert.Contains("$P1R!4096!$P1B!16!", anLmd.Item1);
				// 16-bit values shifted right by 4, two bytes each.
				Assert.Equal(Bytes((short)6, (short)6, (short)12, (short)12, (short)18, (short)18, (short)25, (short)25), anLmd.Item2);

				((ComboBox)Get(aForm, "myComboBoxScale")).SelectedIndex = 2;
				// Index 2 selects 20 bits, hence a range of 2^20 = 1048576.
				Assert.Equal(20, Get(aForm, "myScaleBits"));
				anLmd = Export(aForm, aFolder);
				Assert.Contains("$P1R!1048576!$P1B!24!", anLmd.Item1);
				// 16 bits fit in 20, so the values are unshifted in three bytes each.
				Assert.Equal(new byte[] { 100, 0, 0, 101, 0, 0, 200, 0, 0, 201, 0, 0, 44, 1, 0, 45, 1, 0, 144, 1, 0, 145, 1, 0 }, anLmd.Item2);
			}
		}
	}
}
