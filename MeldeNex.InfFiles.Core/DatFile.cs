/*
 * Loads a raw data file whole into memory and splits it among the event groups that describe it.
 * The constructor compares the file length with the size the groups imply, then reads all bytes
 * and copies the groups. It then has each group fill its values in list order from one running
 * offset. A longer file only sets ErrorDescription; a shorter one throws
 * DatFileSizeMismatchException.
 */
using System;
using System.Collections;
using System.IO;
using MeldeNex.InfFiles.XmlParsing;
namespace MeldeNex.InfFiles.Core {
	public class DatFile : File {
		private ArrayList myEventGroups		= new ArrayList();
		private ArrayList myData			= new ArrayList();
		private	string	  myErrorDescription= "";
		public ArrayList EventGroups	{
			get {return myEventGroups;}
		}
		public string ErrorDescription {
			get { return myErrorDescription; }
		}
	
		public DatFile(string theFileName, ArrayList theEventGroups) {
			myFileName = theFileName;
			try {
				myInputStream		= new FileStream(theFileName,FileMode.Open,FileAccess.Read);				
			}
			catch ( FileNotFoundException ) {
				throw new FileNotFoundException();
			}
			BinaryReader theReader = new BinaryReader(myInputStream);
			myFileLength				= myInputStream.Length;
			long theCalculatedFileLength = CalculateFileLength(theEventGroups);
			if (theCalculatedFileLength == 0  && myFileLength > 0) {
				theReader.Close();
				throw new DatFileSizeMismatchException(myFileLength,theCalculatedFileLength);
			}if (myFileLength < theCalculatedFileLength) {
				theReader.Close();
				throw new DatFileSizeMismatchException(myFileLength,theCalculatedFileLength);
			}
			if (myFileLength !=theCalculatedFileLength)	{
				myErrorDescription		= "Calculated File length: " + theCalculatedFileLength + " Actual file length: " + myFileLength; 
			}
			// The extra myBufferLength bytes let every Read ask for a full 1024-byte chunk at
			// offset totalBytes without passing the array end, since totalBytes never exceeds the
			// file length.
			myByteArray					= new byte[myInputStream.Length + myBufferLength];
			int numBytes				= 0;
			int totalBytes				= 0;
			try {
				while ((numBytes = theReader.Read(this.myByteArray, totalBytes, myBufferLength)) > 0) {
					totalBytes += numBytes;
				}
			}
			catch (ArgumentException) {
				throw new ArgumentException();
			}
			finally {			
				theReader.Close();
			}
			for (int i=0; i < theEventGroups.Count; i++) {
				myEventGroups.Add(theEventGroups[i]);
			}
			ReadFile();
		}

		private long CalculateFileLength( ArrayList theEventGroups) {
	
			long fileLength = 0;
			for (int i = 0; i < theEventGroups.Count; i++) {
				EventGroup eventGroup = (EventGroup) theEventGroups[i];
				// Bytes per value are the ADC resolution rounded up to whole bytes: 1000 events,
				// DataFormat 4 and resolution 12 give 1000*4*2 = 8000.
				fileLength += (eventGroup.TotalEvents * eventGroup.DataFormat * (long) Math.Ceiling(eventGroup.ADCResolution / 8.0));
			}
		return fileLength;

		}

		private bool ReadFile() {
			
			int currentPosition	= 0;
			for (int  i = 0; i < myEventGroups.Count; i++) {
				((EventGroup) myEventGroups[i]).Fill(myByteArray, ref currentPosition);
			}
				return true;
		}
	}
}
