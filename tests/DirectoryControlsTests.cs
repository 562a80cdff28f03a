using System.Collections;
using System.IO;
using System.Linq;
using File = System.IO.File;
using System.Reflection;
using System.Windows.Forms;
using MeldeNex.InfWorkshop.DirectoryControls;
using Microsoft.VisualBasic.Compatibility.VB6;
using Xunit;
using static MeldeNex.InfWorkshop.Tests.SampleFiles;

namespace MeldeNex.InfWorkshop.Tests
{
	public class DirectoryControlsTests
	{
		[Fact]
		public void InputFilesListOnlyFilesWithTheirPair()
		{
			string aFolder = NewFolder();
			// Empty files are enough for the listing. b.inf has no b.dat, so only a.inf may be
			// shown.
			foreach (string aName in new[] { "a.inf", "a.dat", "b.inf" }) File.WriteAllText(Path.Combine(aFolder, aName), "");
			using (InputFilesControl aControl = new InputFilesControl())
			{
				aControl.NeedFilePair = true;
				aControl.PairPattern = "*.dat";
				// With nothing selected, every listed file counts as selected, so SelectedFiles
				// holds a.inf.
				aControl.SelectNoneEqualsSelectAll = true;
				int aCount = -1;
				aControl.InputFilesChoiceChanged += (theSender, theArgs) => aCount = theArgs.NumberOfDisplayedFiles;
				DirListBox aDirListBox = (DirListBox)Get(aControl, "myInputDirListBox");

				aDirListBox.Path = aFolder;
				// Selecting the ".." entry raises the list's SelectedIndexChanged; Path stays.
				aDirListBox.SelectedIndex = 0;

				Assert.Equal(new object[] { "a.inf" }, ((ListBox)Get(aControl, "myListBox")).Items.Cast<object>());
				// The expected path is the folder joined with a backslash.
				Assert.Equal(new ArrayList { aFolder + "\\a.inf" }, aControl.SelectedFiles);
				Assert.Equal(1, aCount);
			}
			// A control with no handler takes the same change.
			using (InputFilesControl aBare = new InputFilesControl())
			{
				DirListBox aDirListBox = (DirListBox)Get(aBare, "myInputDirListBox");
				aDirListBox.Path = aFolder;
				// No assertion follows: raising the change with no subscriber must simply not
				// throw.
				aDirListBox.SelectedIndex = 0;
			}
		}

		[Fact]
		public void OutputFilenameGetsTheRequiredExtension()
		{
			string aFolder = NewFolder();
			using (OutputFilesControl aControl = new OutputFilesControl())
			{
				aControl.DefaultFileExtension = "*.csv";
				// With the extension required, the typed "out" becomes "out.csv" in Filename.
				aControl.DefaultFileExtensionRequired = true;
				int aLength = -1;
				aControl.OutputFilenameChangedEvent += (theSender, theArgs) => aLength = theArgs.FilenameLength;
				((DirListBox)Get(aControl, "myOutputDirListBox")).Path = aFolder;

				((TextBox)Get(aControl, "myOutputFilenameTextBox")).Text = "out";

				Assert.Equal(aFolder + "\\out.csv", aControl.Filename);
				// The event reports the length of the full path, not of the typed name.
				Assert.Equal((aFolder + "\\out.csv").Length, aLength);
			}
			// With no handler attached, a typed name follows the folder double-clicked next.
			string aSub = Directory.CreateDirectory(Path.Combine(aFolder, "sub")).FullName;
			using (OutputFilesControl aBare = new OutputFilesControl())
			{
				DirListBox aDirListBox = (DirListBox)Get(aBare, "myOutputDirListBox");
				aDirListBox.Path = aFolder;
				((TextBox)Get(aBare, "myOutputFilenameTextBox")).Text = "out";
				aDirListBox.SelectedItem = "sub";
				// OnDoubleClick is protected, so it is called through reflection to simulate the
				// double-click.
				typeof(DirListBox).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(aDirListBox, new object[] { System.EventArgs.Empty });
				// No extension is added, since this control has no DefaultFileExtensionRequired
				// set.
				Assert.Equal(aSub + "\\out", aBare.Filename);
			}
		}
	}
}
