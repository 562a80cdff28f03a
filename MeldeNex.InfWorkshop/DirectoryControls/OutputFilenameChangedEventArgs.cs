/*
 * Event data holding one number, the length of the composed output file name, fixed at
 * construction.
 */
using System;

namespace MeldeNex.InfWorkshop.DirectoryControls
{
	public class OutputFilenameChangedEventArgs:EventArgs
	{
		private int myFilenameLength = 0;

		public OutputFilenameChangedEventArgs(int theFilenameLength)
		{
			myFilenameLength = theFilenameLength;
		}

		public int FilenameLength
		{
			get
			{
				return myFilenameLength;
			}
		}
	}
}
