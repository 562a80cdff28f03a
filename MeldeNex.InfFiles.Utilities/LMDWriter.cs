using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections;

using MeldeNex.InfFiles.Core;

namespace MeldeNex.InfFiles.Utilities
{
	/// <summary>
	///	The LMDWriter class contains methods that create .lmd files.
	///	It will create .lmd files via WriteFile().
	///	@version 1.0
	/// </summary>
	public class LMDWriter
	{
		/// <summary>
		/// Sixty-four spaces are appended to both the header and the text section.
		/// </summary>
		private const int SpacesLength = 64;
		private const int ByteOffsetFieldLength = 8;
		private const int HeaderLength = 122;
		private const int TextBeginning = 122;
		private const char PaddingCharacter = ' ';
		private const string LMDFileSpecification = "FCS2.0    ";
		private const string LMDFileTextBeginning = "     122";
		private const string LMDFileSeparator = "!";
		private const string LMDFileByteOrd = "$BYTEORD!1,2!";
		private const string LMDFileDateFileCreated = "$DATE";
		private const string LMDFileTimeDataCollectedStart = "$BTIM";
		private const string LMDFileTimeDataCollectedEnd = "$ETIM";
		private const string LMDFileMode = "$MODE!L!";
		private const string LMDFileTotalEvents = "$TOT";
		private const string LMDFileNumberOfParameters = "$PAR";
		private const string LMDFileParameterNBeginning = "$P";
		private const string LMDFileParameterNName = "N";
		private const string LMDFileParameterNBits = "B";
		private const string LMDFileParameterNRange = "R";
		private const string LMDFileDatFileName = "$FIL";
		private const string LMDFileOperatingSystemName = "$SYS";
		private const string LMDFileCompanyName = "$INST";
		private const string LMDFileOperatorName = "$OP";
		private const string LMDFileTestName = "$TESTNAME";
		private const string LMDFileDataType = "$DATATYPE!I!";
		private const string LMDFileNextData = "$NEXTDATA!0!";
		private const string LMDFileCreatedBy = "CREATEDBY!MeldeNex.InfFiles.LMDWriter!";

		//data members
		private Datalist myDatalist = null;
		private string myFilename = "";
		private string mySpaces = "";
		private byte[] myDataSection = null;
		private byte[] myTextSection = null;
		private byte[] myHeaderSection = null;
		private byte[] myAnalysisSection = new byte[1];
		private int myCurrentDataSectionPosition = 0;
		private bool myIsScale = false;
		private int myScaleBits = 0;
		private DataType[] myDataType = null;
		private int[] myBytesToCopy = null;
		private int[] myRightShifts = null;

		/// <summary>
		/// Constructor that takes in the data list and the file path. Sends in 
		/// a boolean that decides whether or not to use the scale for data,
		/// and sends in say number of bits if using scale. Calls WriteFile().
		/// </summary>
		public LMDWriter(Datalist theDatalist, string theFilePath, bool theIsScale, int theScaleBits)
		{
			myIsScale = theIsScale;
			myScaleBits = theScaleBits;

			mySpaces = mySpaces.PadLeft(SpacesLength, PaddingCharacter);
			myDatalist = theDatalist;
			string datFileName = Path.GetFileName(myDatalist.Filename);

			//appends the path, the orginal file name, the list name to get new file path and name
			myFilename = theFilePath + "\\" + datFileName.Substring(0, datFileName.ToUpper(CultureInfo.CurrentUICulture).IndexOf(".DAT")) + "_" + 
				myDatalist.Name + ".lmd";

			WriteFile();
		}

		/// <summary>
		/// WriteFile() gets called from the constructor. WriteFile() creates the FileStream
		/// and the BinaryWriter, as well as the header, text, and data portions. It writes the
		/// information to the file.
		/// </summary>
		private void WriteFile()
		{
			FileStream lmdFile = null;
			BinaryWriter binaryWriter = null;

			// create new file
			try
			{
				lmdFile = new FileStream(myFilename, FileMode.Create, FileAccess.Write);
			}
			catch (Exception ex)
			{
				throw ex;
			}

			// create binary writer
			try
			{ 
				binaryWriter = new BinaryWriter(lmdFile);
			}
			catch (Exception ex)
			{
				lmdFile.Close();
				throw ex;
			}

			// create data, text, header portions
			CreateTextPortion();

			if (myDatalist.MultipleEventGroups)
			{
				CreateDataPortionMultipleEventGroups();
			}
			else
			{
				CreateDataPortion();
			}

			// Must come after both the text and data sections have been built, since their lengths
			// set the offsets written here.
			CreateHeaderPortion();

			// write header, text, and data portions to the file
			try
			{
				binaryWriter.Write(myHeaderSection, 0, myHeaderSection.Length);
				binaryWriter.Write(myTextSection, 0, myTextSection.Length);
				binaryWriter.Write(myDataSection, 0, myDataSection.Length);
				// A single zero byte follows the data as the analysis section, and its offsets are
				// counted in the header.
				binaryWriter.Write(myAnalysisSection, 0, myAnalysisSection.Length);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				binaryWriter.Flush();
				binaryWriter.Close();
				lmdFile.Close();
			}           
		}

		/// <summary>
		/// CreateHeaderPortion() will create the headerSection array.
		/// It will fill in the array accordingly. This method is called
		/// after the text and data portions are created so that we can create
		/// the header portion.
		/// </summary>
		private void CreateHeaderPortion()
		{
			StringBuilder header = new StringBuilder();
			int length = 0;

			header.Append(LMDFileSpecification);
			header.Append(LMDFileTextBeginning);

			//we are padding the header section because we need to measure the length
			//and fill in the strings with numbers that have a certainl length
			length = TextBeginning + myTextSection.Length - 1;
			// Each offset is right-aligned in an 8-character field, so any value above 99999999
			// would overflow the field and push everything after it out of place.
			header.Append(length.ToString(CultureInfo.CurrentCulture).PadLeft(ByteOffsetFieldLength, PaddingCharacter));
			length = TextBeginning + myTextSection.Length;
			header.Append(length.ToString(CultureInfo.CurrentCulture).PadLeft(ByteOffsetFieldLength, PaddingCharacter));
			length = TextBeginning + myTextSection.Length - 1 + myDataSection.Length;
			header.Append(length.ToString(CultureInfo.CurrentCulture).PadLeft(ByteOffsetFieldLength, PaddingCharacter));
			length = TextBeginning + myTextSection.Length + myDataSection.Length;
			header.Append(length.ToString(CultureInfo.CurrentCulture).PadLeft(ByteOffsetFieldLength, PaddingCharacter));
			length = TextBeginning + myTextSection.Length + myDataSection.Length;
			header.Append(length.ToString(CultureInfo.CurrentCulture).PadLeft(ByteOffsetFieldLength, PaddingCharacter));
			// The 64 trailing spaces bring the header to 10 + 8*6 + 64 = 122 bytes, which matches
			// the text offset of 122 written just above.
			header.Append(mySpaces);
			
			//create array with header info
			myHeaderSection = DataConversion.GetByteArray(header.Length, new DataTypeString(), new DataTypeString(), header.ToString(), true, 0);
		}

		/// <summary>
		/// CreateTextPortion() will create the textSection array. 
		/// It will use StringBuilder class to append the appropriate text,
		/// and it will use the private method BuildText to create the appropriate 
		/// text. 
		/// </summary>
		private void CreateTextPortion()
		{
			// Text sections begin with the delimiter, and every key and value after it also ends
			// with one.
			StringBuilder text = new StringBuilder(LMDFileSeparator);

			text.Append(LMDFileByteOrd);
			text.Append(LMDFileMode);
			text.Append(LMDFileDataType);
			text.Append(BuildText(LMDFileTotalEvents, myDatalist.TotalEvents.ToString(CultureInfo.CurrentCulture)));
			text.Append(BuildText(LMDFileNumberOfParameters, myDatalist.NumberOfParameters.ToString(CultureInfo.CurrentCulture)));

			for (int i = 0; i < myDatalist.NumberOfParameters; i++)
			{
				//BuildText(Type,Value,ParameterNumber)
				text.Append(BuildText(LMDFileParameterNName, myDatalist.Parameters[i].ToString(), i + 1));

				int useBits = 0;

				if (myIsScale)
				{
					// When scaling, every parameter reports the same bit depth.
					useBits = myScaleBits;
				}
				else
				{
					useBits =  (int)myDatalist.ADCResolutions[i];
				}

				// The range is 2^bits, so 10 bits gives $PnR of 1024. $PnB is the width each value
				// takes in the data, the bits rounded up to whole bytes as in ScaleData: 10 gives 16.
				text.Append(BuildText(LMDFileParameterNRange, Math.Pow(2, useBits).ToString(CultureInfo.CurrentCulture), i + 1));
				text.Append(BuildText(LMDFileParameterNBits, ((int)Math.Ceiling(useBits / 8.0) * 8).ToString(CultureInfo.CurrentCulture), i + 1));
			}

			//$BTIM - Time data collection starts
			//$ETIM - Time data collection ends
			text.Append(BuildText(LMDFileTimeDataCollectedStart, myDatalist.StartRunTime));
			text.Append(BuildText(LMDFileTimeDataCollectedEnd, myDatalist.EndRunTime));
			text.Append(BuildText(LMDFileTestName, myDatalist.RunName));
			text.Append(BuildText(LMDFileDateFileCreated, myDatalist.FileDate.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)));
			text.Append(BuildText(LMDFileDatFileName, Path.GetFileName(myDatalist.Filename)));
			text.Append(BuildText(LMDFileOperatingSystemName, myDatalist.OperatingSystem));
			text.Append(BuildText(LMDFileCompanyName, myDatalist.Company));
			text.Append(BuildText(LMDFileOperatorName, myDatalist.Operator));
			text.Append(LMDFileCreatedBy);
			// Set to 0 because this writer always writes exactly one data set per file.
			text.Append(LMDFileNextData);
			text.Append(mySpaces);

			//create array with text info
			myTextSection = DataConversion.GetByteArray(text.Length, new DataTypeString(), new DataTypeString(), text.ToString(), true, 0);
		}

		/// <summary>
		///	CreateDataPortion() will put the values for each event
		///	into the dataSection byte[]. It will loop the correct
		///	number of times through each parameter in each memory log
		///	in the 3 dimensional object array. The data values that were
		///	then entered into the array dataSection. This method is called
		///	when there is only one event group.
		///	@return none
		/// </summary>
		private void CreateDataPortion()
		{
			object[][] tempInfo = null;
			int dataSectionLength = CalculateTotalDataSectionLength();

			// create file section
			myDataSection = new byte[dataSectionLength];

			tempInfo = new object[myDatalist.Data.Count][];
			// These arrays are filled per parameter by ScaleData, and FillDataSection reads them
			// by the same index.
			myRightShifts = new int[myDatalist.Data.Count];
			myBytesToCopy = new int[myDatalist.Data.Count];
			myDataType = new DataType[myDatalist.Data.Count];

			// loop through data with correct sizes
			for (int i = 0; i < myDatalist.Data.Count; i++)
			{
				ArrayList tempArrayList = myDatalist.Data;
				tempInfo[i] = new object[((object[])tempArrayList[i]).Length];

				for (int j = 0; j < tempInfo[i].Length; j++)
				{
					tempInfo[i][j] = ((object[])tempArrayList[i])[j];
				}

				ScaleData(i);
			}

			FillDataSection(tempInfo);
		}

		/// <summary>
		///	CreateDataPortionMultipleEventGroups() will put the values 
		///	for each event into the dataSection byte[]. It will loop the
		///	correct number of times through each parameter in each memory 
		///	log in the 3 dimensional object array. The data values that were
		///	then entered into the array dataSection. This method is called
		///	when there are multiple event groups.
		///	@return none
		/// </summary>
		private void CreateDataPortionMultipleEventGroups()
		{
			object[][] tempFinalInfo = null;
			object[][] tempInfo = null;
			int dataSectionLength = CalculateTotalDataSectionLength();

			// create file section
			myDataSection = new byte[dataSectionLength];
			myRightShifts = new int[myDatalist.Data.Count];

			tempInfo = new object[myDatalist.Data.Count][];
			tempFinalInfo = new object[myDatalist.Data.Count][];

			// keep track of how many bytes each parameter uses
			myBytesToCopy = new int[myDatalist.Data.Count];
			myDataType = new DataType[myDatalist.Data.Count];

			// loop through data with correct sizes
			for (int i = 0; i < myDatalist.Data.Count; i++)
			{
				tempInfo[i] = (object[])myDatalist.Data[i];
				tempFinalInfo[i] = new object[tempInfo[i].Length];

				for (int j = 0; j < tempInfo[i].Length; j++)
				{
					// Only the first value of each event is written for a group, which matches the
					// one resolution added per group in Datalist.
					tempFinalInfo[i][j] = ((object[])tempInfo[i][j])[0];
				}

				ScaleData(i);
			}

			FillDataSection(tempFinalInfo);
		}

		/// <summary>
		///	ScaleData() will scale the data of one dimension of the myDatalist.Data arrayList
		/// according to the given datalist index.
		///	@return none
		/// </summary>
		private void ScaleData(int theDatalistIndex)
		{
			if (myIsScale)
			{
				// A resolution above the target is shifted down by the difference, so 12-bit data
				// scaled to 8 bits loses its low 4 bits. Resolutions at or below the target are
				// not shifted.
				if ((int)myDatalist.ADCResolutions[theDatalistIndex] > myScaleBits)
				{
					myRightShifts[theDatalistIndex] = (int)myDatalist.ADCResolutions[theDatalistIndex] - myScaleBits;
				}
				else
				{
					myRightShifts[theDatalistIndex] = 0;
				}
			}

			// convert the bits to bytes
			int bits = 0;

			if (myIsScale)
			{
				bits = myScaleBits;
			}
			else
			{
				bits = (int)myDatalist.ADCResolutions[theDatalistIndex];
			}

			// Bits are rounded up to whole bytes: 8 gives 1, 10 gives 2, and 18 gives 3. Anything
			// above 2 bytes uses the Int32 type.
			myBytesToCopy[theDatalistIndex] = (int)Math.Ceiling(bits / 8.0);

			if (myBytesToCopy[theDatalistIndex] == 1)
			{
				myDataType[theDatalistIndex] = new DataTypeByte();
			}
			else if (myBytesToCopy[theDatalistIndex] == 2)
			{
				myDataType[theDatalistIndex] = new DataTypeInt16();
			}
			else
			{
				myDataType[theDatalistIndex] = new DataTypeInt32();
			}
		}

		/// <summary>
		/// FillDataSection() will loop through the event groups, and will
		/// make sure that each event has the correct data size per parameter.
		///	@param theData, the data in the .inf file that we are converting
		///	@return none
		/// </summary>
		private void FillDataSection(object[][] theData)
		{
			byte[] parameterData = null;

			// Events form the outer loop and parameters the inner one, so the data is written
			// event by event, with each event's parameters kept together in order.
			for (int i = 0; i < myDatalist.TotalEvents; i++)
			{
				// for each memory log
				for (int j = 0; j < myDatalist.Data.Count; j++)
				{
					// convert from object[] to byte[]
					parameterData = DataConversion.GetByteArray(myBytesToCopy[j], myDataType[j], myDataType[j], theData[j][i], true, myRightShifts[j]);

					// copy to file
					for (int k = 0; k < myBytesToCopy[j]; k++)
					{
						// This position is a field and is never reset, so it stays correct only
						// because each writer instance writes a single file.
						myDataSection[myCurrentDataSectionPosition] = parameterData[k];
						myCurrentDataSectionPosition++;
					}
				}
			}
		}

		/// <summary>
		/// CalculateTotalDataSectionLength() will loop through the 
		/// .inf file to see how many total events there are, and will
		/// calculate the total number of bytes in the data section.
		/// @return int The total length for the data section
		/// </summary>
		private int CalculateTotalDataSectionLength()
		{
			int dataSectionLength = 0;

			for (int i = 0; i < myDatalist.Data.Count; i++)
			{
				int useBits = 0;

				if (myIsScale)
				{
					useBits = myScaleBits;
				}
				else
				{
					useBits =  (int)myDatalist.ADCResolutions[i];
				}

				// total events * # of bytes this parameter uses
				dataSectionLength += myDatalist.TotalEvents * (int)Math.Ceiling(useBits / 8.0);
			}

			return dataSectionLength;
		}

		/// <summary>
		/// BuildText() is a method that will construct text
		/// out of the type and value given. Returns the constructed
		/// text.
		/// </summary>
		private string BuildText(string theType, string theValue)
		{
			return theType + LMDFileSeparator + theValue.Replace(LMDFileSeparator, LMDFileSeparator + LMDFileSeparator) + LMDFileSeparator;
		}

		/// <summary>
		/// BuildText() is a method that will construct text
		/// out of the type, number, and value. Returns the constructed
		/// text.
		/// </summary>
		private string BuildText(string theType, string theValue, int theParameterNumber)
		{
			// This produces keys like "$P3N!name!", numbering the parameters from 1.
			return LMDFileParameterNBeginning + theParameterNumber.ToString(CultureInfo.CurrentCulture) + theType +
				LMDFileSeparator + theValue.Replace(LMDFileSeparator, LMDFileSeparator + LMDFileSeparator) + LMDFileSeparator;
		}
	}
}
