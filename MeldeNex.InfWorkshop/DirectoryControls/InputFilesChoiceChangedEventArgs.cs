using System;

namespace MeldeNex.InfWorkshop.DirectoryControls
{
	/// <summary>
	/// Event arguments for the InputFilesChoiceChanged event change signaled by the InputFilesControl.
	/// </summary>
	public class InputFilesChoiceChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the listed file count after a folder or drive change, but the selected count
		/// when the selection changes.
		/// </summary>
		public int NumberOfDisplayedFiles
		{
			get
			{
			    return myNumberOfDisplayedFiles;
			}
			set
			{
			    myNumberOfDisplayedFiles = value;
			}
		}
		private int myNumberOfDisplayedFiles = 0;

		public InputFilesChoiceChangedEventArgs(int theNumberOfDisplayedFiles)
		{
			myNumberOfDisplayedFiles = theNumberOfDisplayedFiles;
		}
	}
}
