using System;
using MeldeNex.InfFiles.XmlParsing;
using System.IO;
using System.Collections;
using System.Data;

namespace MeldeNex.InfFiles.Core
{
	/// <summary>
	/// Contains data stored in the .DAT, .INF, and .HDR files.  This class 
	/// interprets and restructures the files' data so that users can better
	/// display and analyze the data.
	/// </summary>
	public class Sample
	{
		#region Member Variables (14)

		private const string DatExtension = ".dat";
		private const string InfExtension = ".inf";
		private const string HdrExtension = ".hdr";

		private InfFile myInfFile = null;
		private DatFile myDatFile = null;
		private HdrFile myHdrFile = null;
		private bool myHasHdrFile = true;
		private bool myHasInfFile = true;
		private bool myHasDatFile = true;
		private bool myHdrFileIsBad = false;
		private string myDatErrorDescription = "";
		private Record myFoundRecord = null;
		private int myFoundRecordIndex = 0;
		private string myPreviousSearchedRecordId = "";
		#endregion Member Variables

		#region Properties (9)

		/// <summary>
		/// Gets whether the sample has an INF file.  It may if the HDR file
		/// is corrupt.
		/// </summary>
		public bool HasInfFile
		{
			get { return myHasInfFile; }
		}

		/// <summary>
		/// Gets whether the sample has a DAT file.  It may not if it is
		/// corrupt or missing.
		/// </summary>
		public bool HasDatFile
		{
			get { return myHasDatFile; }
		}

		/// <summary>
		/// Gets whether the sample has a HDR file.  It may not if it is corrupt or missing.
		/// </summary>
		public bool HasHdrFile
		{
			get { return myHasHdrFile; }
		}

		/// <summary>
		/// Gets whether the HDR file is corrupt.
		/// </summary>
		public bool HdrFileIsBad
		{
			get { return myHdrFileIsBad; }
		}

		/// <summary>
		/// Gets the IDs of the records.
		/// </summary>
		public ArrayList RecordNumbers
		{
			get 
			{
				ArrayList recordNumbers = new ArrayList();
				// Order follows the INF file's record order, so a position here matches the record
				// index used by the index-based getters.
				for (int i=0; i < myInfFile.RecordCount; i ++)
				{
					recordNumbers.Add(myInfFile[i].Header.RecordNumber);
				}
				return recordNumbers;
			}
		}

		/// <summary>
		/// Gets the record associated with the HDR file.
		/// </summary>
		public int HdrAssociatedRecordNumber
		{
			get { return myHdrFile.AssociatedRecordNumber; }
		}

		/// <summary>
		/// Gets the descriptions of each type of event group in the .DAT file.
		/// The event group with the highest precedence appears first.
		/// </summary>
		public ArrayList EventGroupDescriptions
		{
			get
			{
				ArrayList descriptions = new ArrayList();
				for (int i = 0; i < myDatFile.EventGroups.Count; i++)
				{
					EventGroup eg = (EventGroup)myDatFile.EventGroups[i];
					// An empty ParameterName means the group is identified by its base name alone.
					if (eg.ParameterName.Length > 0)
						descriptions.Add(eg.BaseName + eg.ParameterName);
					else
						descriptions.Add(eg.BaseName);
				}
				return descriptions;
			}
		}

		/// <summary>
		/// Describes the error if the DAT file is corrupt.
		/// </summary>
		public string DatErrorDescription
		{
			get { return myDatErrorDescription; }
		}


		/// <summary>
		/// Gets the filename of the INF file
		/// </summary>
		public string InfFilename
		{
			get
			{
				return myInfFile.FileName;
			}
		}
		#endregion Properties

		#region Constructors (1)

		/// <summary>
		/// Initializes a new sample by using the basename of a .INF, .HDR, and .DAT file
		/// None of the sample files are required.  The sample object contains InfFile,
		/// HdrFile, and DatFile objects that may be null if they files are corrupt or do not
		/// exist.  All these filenames have the same directory, file name, and different extension.
		/// For example, the filenames of a sample consist of /sample/file1.INF, /sample/file1.HDR,
		/// /sample/file1.DAT.
		/// </summary>
		/// <param name="theFileName">The basename of the sample.</param>
		/// <param name="theXmlParser">The parser used to read INF file data.</param>
		/// <exception cref="FileNotFoundException">The DAT file does not exist.</exception>
		public Sample(string theFileName, XmlParser theXmlParser)
		{
			// Check to size of the dat file so we can know how to process the inf and hdr files.
			long datLength;
			// A missing DAT file is not fatal here: its length becomes 0 and the INF and HDR
			// readers still get a size to check against. A null file name also ends up as length 0
			// via the NullReferenceException catch.
			try
			{
				FileInfo datInfo = new FileInfo(GetNameWithExtension(theFileName, DatExtension));
				datLength = datInfo.Length;
			}
			catch (FileNotFoundException)
			{
				datLength = 0;
			}
			catch (NullReferenceException)
			{
				datLength = 0;
			}
			
			// Create the inf file
			try
			{
				myInfFile = new InfFile(GetNameWithExtension(theFileName, InfExtension), theXmlParser.ParseRecordRules, datLength);
			}
			catch (FileNotFoundException)
			{
				myHasInfFile = false;
			}

			// Create the hdr file
			try
			{
				myHdrFile = new HdrFile(GetNameWithExtension(theFileName, HdrExtension), theXmlParser, datLength, true);
			}
			catch (FileNotFoundException)
			{
				myHasHdrFile = false;
			}
			catch (ArgumentException)
			{
				myHdrFileIsBad = true;
				// A corrupt HDR file is reread with the final argument false so its fields can
				// still be shown; the myHdrFileIsBad flag keeps its event groups from being used
				// to read the DAT file.
				myHdrFile = new HdrFile(GetNameWithExtension(theFileName, HdrExtension), theXmlParser, datLength, false);
			}

			// Create the dat file
			if (!myHasInfFile && myHasHdrFile && !myHdrFileIsBad)
			{
				// The inf file doesn't exist, so use the hdr file's data to produce
				// event data
				try
				{
					myDatFile = new DatFile(GetNameWithExtension(theFileName, DatExtension), myHdrFile.EventGroups);
				}
				catch (FileNotFoundException ex)
				{
					// Only in this branch does a missing DAT file escape the constructor as
					// FileNotFoundException; the INF branch below records it in myHasDatFile
					// instead.
					throw ex;
				}
				catch (DatFileSizeMismatchException ex)
				{
					// On a size mismatch myDatFile stays null, so members that read
					// myDatFile.EventGroups will throw for this sample.
					myDatErrorDescription = ex.Description;
				}
			}
			else if (myHasInfFile)
			{
				// The inf file  exists, so use the inf file's data to product event data
				try
				{
					myDatFile = new DatFile(GetNameWithExtension(theFileName, DatExtension), myInfFile.EventGroups);
					myDatErrorDescription = myDatFile.ErrorDescription;
				}
				catch (FileNotFoundException)
				{
					myHasDatFile = false;
				}
				catch (DatFileSizeMismatchException ex)
				{
					// If the dat file is corrupt, use the hdr file's data
					if (myHdrFile != null && !myHdrFileIsBad)
					{
						try
						{
							myDatFile = new DatFile(GetNameWithExtension(theFileName, DatExtension), myHdrFile.EventGroups);
							myDatErrorDescription = myDatFile.ErrorDescription;
						}
						catch (DatFileSizeMismatchException ex1)
						{
							myDatErrorDescription = ex1.Description;
						}
					}
					else
					{
						// No usable HDR layout is available for a retry, so the INF mismatch text
						// is kept and myDatFile stays null.
						myDatErrorDescription = ex.Description;
					}
				}
			}

		}
		#endregion Constructors

		#region Methods (29)

		// Public Methods (29) 

		/// <summary>
		/// Gets the description of a field in an INF file.
		/// </summary>
		/// <param name="theRecordIndex">The index of the record containing the field.</param>
		/// <param name="theFieldIndex">The index of the field whose description is desired.</param>
		/// <returns>The description of the field.</returns>
		public string GetInfFieldDescription(int theRecordIndex, int theFieldIndex)
		{
			// Bad indexes and a missing INF file give an empty string instead of an exception.
			// Callers cannot tell a missing field from an empty description.
			try
			{
				return myInfFile[theRecordIndex][theFieldIndex].Description;
			}
			catch (InfRecordNotFoundException)
			{
			  return "";
			}
			catch (FieldNotFoundException)
			{
				return "";
			}
			catch (NullReferenceException)
			{
				return "";
			}
		}

		/// <summary>
		/// Gets the description of a field in an INF file.
		/// </summary>
		/// <param name="theRecordID">The ID of the record containing the field.</param>
		/// <param name="theFieldIndex">The index of the field whose description is desired.</param>
		/// <returns>The description of the field.</returns>
		public string GetInfFieldDescription(string theRecordID, int theFieldIndex)
		{
			try
			{
				return myInfFile[theRecordID][theFieldIndex].Description;
			}
			catch (InfRecordNotFoundException)
			{
				return "";
			}
			catch (FieldNotFoundException)
			{
				return "";
			}
			catch (NullReferenceException)
			{
				return "";
			}
		}

		/// <summary>
		/// Gets a record's description in an INF file.
		/// </summary>
		/// <param name="theRecordIndex">The index of the record whose description is desired.</param>
		/// <returns>The description of the record.</returns>
		public string GetInfRecordDescription(int theRecordIndex)
		{
			try
			{
				return myInfFile[theRecordIndex].Description;
			}
			catch (InfRecordNotFoundException)
			{
				return "";
			}
			catch (FieldNotFoundException)
			{
				return "";
			}
			catch (NullReferenceException)
			{
				return "";
			}
		}

		/// <summary>
		/// Gets the value of a field in an INF file.
		/// </summary>
		/// <param name="theRecordIndex">The index of the record containing the field's value.</param>
		/// <param name="theFieldIndex">The index of the field containing the value.</param>
		/// <returns>The field's value.</returns>
		public Field GetInfField(int theRecordIndex, int theFieldIndex)
		{
			try
			{
				return myInfFile[theRecordIndex][theFieldIndex];
			}
			catch (InfRecordNotFoundException)
			{
				return null;
			}
			catch (FieldNotFoundException)
			{
				return null;
			}
			catch (NullReferenceException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the value of a field in an INF file.
		/// </summary>
		/// <param name="theRecordIndex">The index of the record containing the field's value.</param>
		/// <param name="theFieldName">The name of the field containing the value.</param>
		/// <returns>The field's value.</returns>
		public Field GetInfField(int theRecordIndex, string theFieldName)
		{
			try
			{
				return myInfFile[theRecordIndex][theFieldName];
			}
			catch (InfRecordNotFoundException)
			{
				return null;
			}
			catch (FieldNotFoundException)
			{
				return null;
			}
			catch (NullReferenceException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the value of a field in the HDR file.
		/// </summary>
		/// <param name="theFieldIndex">The index of the field whose value is desired.</param>
		/// <returns>The field's value.</returns>
		public Field GetHdrField(int theFieldIndex)
		{
			// Only FieldNotFoundException is caught. A sample with no HDR file throws
			// NullReferenceException here, unlike the INF getters.
			try
			{
				return myHdrFile[theFieldIndex];
			}
			catch (FieldNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the value of a field in the HDR file.
		/// </summary>
		/// <param name="theFieldName">The name of the field whose value is desired.</param>
		/// <returns>The field's value.</returns>
		public Field GetHdrField(string theFieldName)
		{
			try
			{
				return myHdrFile[theFieldName];
			}
			catch (FieldNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets an event group's data from the DAT file.
		/// </summary>
		/// <param name="theEventGroupIndex">The index to the event group
		/// in the DAT file.</param>
		/// <returns>A two-dimensional array containing the event group's data.
		/// The first index is for the event.  The second index is for the 
		/// field where index 0 is the event number, and the remaining indexes
		/// are the actual data.</returns>
		public double[][] GetEventGroupDataAsDoubles(int theEventGroupIndex)
		{
			EventGroup eventGroup = null;
			// The NullReferenceException catch covers a missing DAT file. An out-of-range index
			// still throws from the list.
			try
			{
				eventGroup = (EventGroup)myDatFile.EventGroups[theEventGroupIndex];
			}
			catch (NullReferenceException)
			{
				return null;
			}

			// Create a 2D array to hold the event group's data
			// We add 1 to field count because we are including the 
			// event number as the first field in the 2D array.
			double[][] doubleArray = new double[eventGroup.TotalEvents][];
			int j;
			for (j = 0; j < eventGroup.TotalEvents; j++)
				doubleArray[j] = new double[eventGroup.DataFormat+1];

			// Go through event group's data and store it in a 
			// 2D array of doubles.
			object[][] data = eventGroup.GetData();
			for (j = 0; j < eventGroup.TotalEvents; j++)
			{
				int k = 0;
				// Need a second index because the first index represents
				// the event number.
				int k1 = -1;
				while (k < eventGroup.DataFormat + 1)
				{
					if (k == 0)    // k == 0 represents event number
						doubleArray[j][k] = j + 1;
					else
					{
						try
						{
							doubleArray[j][k] = 
								Double.Parse(data[j][k1].ToString(), System.Globalization.CultureInfo.CurrentCulture);
						}
						catch (ArgumentNullException)
						{
							doubleArray[j][k] = 0;
						}
						catch (FormatException)
						{
							doubleArray[j][k] = 0;
						}
						catch (OverflowException)
						{
							doubleArray[j][k] = 0;
						}
					}
					k ++;
					k1 ++;
				}
			}
			return doubleArray;
		}

		/// <summary>
		/// Gets a list of the event group's parameters in the DAT file.
		/// </summary>
		/// <param name="theEventGroupIndex">The index to the event group's
		/// parameters.</param>
		/// <returns>An array list containing the parameters.</returns>
		public ArrayList GetEventGroupParameters(int theEventGroupIndex)
		{
			ArrayList parameters = new ArrayList();
			EventGroup eventGroup = (EventGroup)myDatFile.EventGroups[theEventGroupIndex];
			for (int i = 0; i < eventGroup.Parameters.Count; i ++)
			{
				// Empty parameter slots are dropped, so positions in the result may not match
				// positions in eventGroup.Parameters.
				if (((string)eventGroup.Parameters[i]).Length > 0)
				{
					parameters.Add((string)eventGroup.Parameters[i]);
				}
			}
			return parameters;
		}

		/// <summary>
		/// Gets a list of the event group's parameters in the DAT file.
		/// </summary>
		/// <param name="theBaseName">The base name of the event group.</param>
		/// <returns>An array list containing the parameters.</returns>
		public ArrayList GetEventGroupParameters(string theBaseName)
		{
			ArrayList parameters = new ArrayList();

			foreach(EventGroup eg in myDatFile.EventGroups)
			{
				if (eg.BaseName.Equals(theBaseName))
				{
					if (eg.ParameterName.Length > 0)
					{
						parameters.Add(eg.ParameterName);
					}
					else
					{
						// A group without a ParameterName returns its own Parameters list
						// directly, not a copy, and skips any later groups with the same base
						// name.
						return eg.Parameters;
					}
				}
			}
			return parameters;
		}

		/// <summary>
		/// Gets an array list of event groups with the specified base name.
		/// </summary>
		/// <param name="theBaseName">The base name of the event group.</param>
		/// <returns>An array of event groups.</returns>
		public ArrayList GetEventGroups(string theBaseName)
		{
			ArrayList eventGroups = new ArrayList();
			foreach(EventGroup eg in myDatFile.EventGroups)
			{
				if (eg.BaseName.Equals(theBaseName))
				{
					eventGroups.Add(eg);
				}
			}
			return eventGroups;
		}

		/// <summary>
		/// Gets a list of the HDR file's field descriptions.
		/// </summary>
		/// <returns>An array list containing the filed descriptions.</returns>
		public ArrayList GetHdrFieldDescriptions()
		{
			return GetFieldDescriptions(myHdrFile.Fields);
		}

		/// <summary>
		/// Gets a list indicating whether the HDR file's fields are
		/// undefined, which indicates possible corruption caused by 
		/// the RFC bugs.
		/// </summary>
		/// <returns>An array list containing the field statuses.</returns>
		public ArrayList GetHdrFieldStatuses()
		{
			ArrayList statuses = new ArrayList();
			for (int i = 0; i < myHdrFile.Fields.Count; i ++)
			{
				// Every HDR field is reported as good. The list only keeps its length in step with
				// the HDR field list.
				statuses.Add(false);
			}
			return statuses;
		}

		/// <summary>
		/// Gets a list of the INF file's fields descriptions
		/// of the a particular INF record.
		/// </summary>
		/// <param name="theRecordIndex">The index of the INF record 
		/// containing the field descriptions.</param>
		/// <returns>An array list containing the filed descriptions.</returns>
		public ArrayList GetInfFieldDescriptions(int theRecordIndex)
		{
			ArrayList fields = myInfFile[theRecordIndex].Fields;
			ArrayList descriptions = GetFieldDescriptions(fields);
			return descriptions;
		}

		/// <summary>
		/// Gets a list indicating whether the INF file's fields are
		/// undefined, which indicates possible corruption caused by 
		/// the RFC bugs.
		/// </summary>
		/// <returns>An array list containing the field statuses.</returns>
		public ArrayList GetInfFieldStatuses(int theRecordIndex)
		{
			ArrayList statuses = new ArrayList();
			foreach (Field field in myInfFile[theRecordIndex].Fields)
			{
				statuses.Add(field.IsBad);
			}
			return statuses;
		}

		/// <summary>
		/// Gets the status of a field indicating whether the INF file's fields are
		/// undefined, which indicates possible corruption caused by 
		/// the RFC bugs.
		/// </summary>
		/// <returns>True if field is undefined.  False otherwise.</returns>
		public bool GetFieldStatus(int theRecordIndex, int theFieldIndex)
		{
			try
			{
				return myInfFile[theRecordIndex][theFieldIndex].IsBad;
			}
			catch (InfRecordNotFoundException)
			{
				// Lookup failures report the field as bad (true), which is the opposite of the CRC
				// and undefined-status getters below, which return false.
				return true;
			}
			catch (FieldNotFoundException)
			{
				return true;
			}
			catch (NullReferenceException)
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a field's value type.
		/// </summary>
		/// <param name="theRecordIndex">The index of the record containing the field.</param>
		/// <param name="theFieldIndex">The index of the field whose type is desired.</param>
		/// <returns>The field's type.</returns>
		public string GetFieldValueTypeAsString(int theRecordIndex, int theFieldIndex)
		{
			try
			{
				return myInfFile[theRecordIndex][theFieldIndex].Value.GetType().ToString();
			}
			catch (InfRecordNotFoundException)
			{
				return "";
			}
			catch (FieldNotFoundException)
			{
				return "";
			}
			catch (NullReferenceException)
			{
				return "";
			}
		}

		/// <summary>
		/// Writes a new value to a field in the current inf file and the origonal inf file.
		/// </summary>
		/// <param name="theRecordIndex">The index of the record containing the field.</param>
		/// <param name="theFieldIndex">The index of the field containing value to be changed.</param>
		/// <param name="theValue">The object containing the new value.</param>
		/// <returns>True if successfully wrote, False otherwise</returns>
		public bool WriteField(int theRecordIndex, int theFieldIndex, object theValue)
		{
			// The -1 argument and the file name are passed through to InfFile.WriteField, which
			// writes back to the INF file this sample was opened from.
			return myInfFile.WriteField(myInfFile.FileName,theRecordIndex, theFieldIndex, -1, theValue);
		}

		/// <summary>
		/// Gets the bad CRC status of the specified record id
		/// </summary>
		/// <param name="theRecordIndex">The index of the inf record to check.</param>
		/// <returns>Returns whether the CRC failed.</returns>
		public bool GetInfRecordCRCStatus(int theRecordIndex)
		{
			try
			{
				return myInfFile[theRecordIndex].CRCStatus;
			}
			catch (InfRecordNotFoundException)
			{
				// A missing record or INF file reads as false, so callers cannot tell it apart
				// from a record that passed.
				return false;
			}
			catch (NullReferenceException)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the bad undefined data status of the specified record id
		/// </summary>
		/// <param name="theRecordIndex">The index of the inf record to check.</param>
		/// <returns>Returns whether the record has undefined data.</returns>
		public bool GetInfRecordUndefinedStatus(int theRecordIndex)
		{
			try
			{
				return myInfFile[theRecordIndex].UndefinedStatus;
			}
			catch (InfRecordNotFoundException)
			{
				return false;
			}
			catch (NullReferenceException)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the base names of the event groups in the DAT file.
		/// </summary>
		/// <returns>An array list containing the base names of the event groups.</returns>
		public ArrayList GetEventGroupBaseNames()
		{
			ArrayList baseNames = new ArrayList();
			for (int i=0; i < myDatFile.EventGroups.Count; i++)
			{
				EventGroup eventGroup = (EventGroup)myDatFile.EventGroups[i];
				// Duplicates are removed while first-seen order is kept, so the order follows the
				// DAT file's group order.
				if (!baseNames.Contains(eventGroup.BaseName))
				{
					baseNames.Add(eventGroup.BaseName);
				}
			}
			return baseNames;
		}

		/// <summary>
		/// Gets the base name of an event group in the DAT file.
		/// </summary>
		/// <returns>The base name of the event group.</returns>
		public string GetEventGroupBaseName(int theEventGroupIndex)
		{
			return ((EventGroup)myDatFile.EventGroups[theEventGroupIndex]).BaseName;
		}

		/// <summary>
		/// Gets the error description of an inf file's record.
		/// </summary>
		/// <param name="theRecordIndex">The record in the inf file.</param>
		/// <returns>A string describing the error</returns>
		public string GetInfRecordErrorDescription(int theRecordIndex)
		{
			// Only InfRecordNotFoundException is caught here, so a sample without an INF file
			// throws NullReferenceException.
			try
			{
				return myInfFile[theRecordIndex].ErrorDescription;
			}
			catch (InfRecordNotFoundException)
			{
				return "";
			}
		}

		/// <summary>
		/// Gets the error description of an inf file's field.
		/// </summary>
		/// <param name="theRecordIndex">The record in the inf file.</param>
		/// <param name="theFieldIndex">The field in the record.</param>
		/// <returns>A string describing the error</returns>
		public string GetInfFieldErrorDescription(int theRecordIndex, int theFieldIndex)
		{
			try
			{
				return myInfFile[theRecordIndex][theFieldIndex].ErrorDescription;
			}
			catch (InfRecordNotFoundException)
			{
				return "";
			}
			catch (FieldNotFoundException)
			{
				return "";
			}
			catch (NullReferenceException)
			{
				return "";
			}
		}

		/// <summary>
		/// Gets the name from data in the inf file's record.  
		/// This is used to display information on the file tree.
		/// </summary>
		/// <param name="theRecordIndex">The index of the record in the inf file
		/// that contains the name.</param>
		/// <returns>The record's data as a string.</returns>
		public string GetInfRecordName(int theRecordIndex)
		{
			try
			{
				return myInfFile[theRecordIndex].Header.RecordNumber.ToString(System.Globalization.CultureInfo.CurrentCulture);
			}
			catch (InfRecordNotFoundException)
			{
				return "";
			}
			catch (NullReferenceException)
			{
				return "";
			}
		}

		/// <summary>
		/// Gets the title for a row line title for a particular row.
		/// </summary>
		/// <param name="theRecordId">The type of record to search 
		/// for the field (e.g. To find a field in all 1001 records type
		/// 1001.</param>
		/// <param name="theFieldIndex"></param>
		/// <returns>The title for a horizontal row.</returns>
		public string GetHorizontalLineTitleInformation(string theRecordId, int theFieldIndex)
		{
			string horizontalLineTitle = "";
			string title;
			// The shared search cursor is reset first, because FindNextRecord keeps its position
			// only while the same id is searched. This also means calls on one Sample must not
			// interleave.
			ResetFoundRecord();
			int count = 0;
			while (FindNextRecord(theRecordId))
			{
				title = "";
				Field currentField = null;
				try
				{
					currentField = myFoundRecord[theFieldIndex];
				}
				catch (FieldNotFoundException)
				{
					// The first record lacking the field ends the whole scan, so later matching
					// records are left out of the title.
					break;
				}

				if (currentField.HasBitMap)
				{
					for (int i = 0; i < ((Array)currentField.Value).Length; i ++)
					{
						if (i != 0)
						{
							title += ",";
						}
						// Titles follow the pattern
						// Record<number>[<occurrence>].<name>[<element>]. For example, the second
						// 1001 record with a 3-element field gives
						// Record1001[1].X[0],Record1001[1].X[1],Record1001[1].X[2].
						title += "Record" + myFoundRecord.Header.RecordNumber + "[" + count + "]." + currentField.Name + "[" + i + "]";
					}
				}
				else if (currentField.Dimensions == 0)
				{
					title = "Record" + myFoundRecord.Header.RecordNumber + "[" + count + "]." + currentField.Name;
				}
				else
				{
					try
					{
						for (int i = 0; i < ((ArrayList)currentField.Value).Count; i ++)
						{
							if (i != 0)
							{
								title += ",";
							}
							title += "Record" + myFoundRecord.Header.RecordNumber + "[" + count + "]." + currentField.Name + "[" + i + "]";
						}
					}
					catch (InvalidCastException)
					{
						// A non-ArrayList value yields one "[Bad]" column. Elements already
						// appended before the cast failed are kept.
						title += "Record" + myFoundRecord.Header.RecordNumber + "[" + count + "]." + currentField.Name + "[Bad]";
					}
				}
				if (horizontalLineTitle.Length == 0)
				{
					horizontalLineTitle += title;
				}
				else
				{
					horizontalLineTitle += "," + title;
				}
				count ++;
			}
			return horizontalLineTitle;
		}

		/// <summary>
		/// Gets the data for a horizontal line for a particular row of data in the INF file.
		/// </summary>
		/// <param name="theRecordId">The type of record to search 
		/// for the field (e.g. To find a field in all 1001 records type
		/// 1001.</param>
		/// <param name="theFieldIndex"></param>
		/// <returns>The data for a horizontal row.</returns>
		public System.Text.StringBuilder GetHorizontalLineDataInformation(string theRecordId, int theFieldIndex)
		{
			System.Text.StringBuilder horizontalLineData = new System.Text.StringBuilder();
			ResetFoundRecord();
			while (FindNextRecord(theRecordId))
			{
				Field currentField = null;
				try
				{
					currentField = myFoundRecord[theFieldIndex];
				}
				catch (FieldNotFoundException)
				{
					// The same stop rule as the title method is used, so data and titles cover the
					// same records.
					break;
				}

				if (currentField.HasBitMap)
				{
					for (int i = 0; i < ((Array)currentField.Value).Length; i ++)
					{
						if (horizontalLineData.Length == 0)
						{
							horizontalLineData.Append(((Array)currentField.Value).GetValue(i));
						}
						else
						{
							horizontalLineData.Append(',');
							horizontalLineData.Append(((Array)currentField.Value).GetValue(i));
						}
					}
				}
				else if (currentField.Dimensions == 0)
				{
					if (horizontalLineData.Length == 0)
					{
						horizontalLineData.Append(currentField.Value);
					}
					else
					{
						horizontalLineData.Append(',');
						horizontalLineData.Append(currentField.Value);
					}
				}
				else
				{
					try
					{
						for (int i = 0; i < ((ArrayList)currentField.Value).Count; i ++)
						{
							if (horizontalLineData.Length == 0)
							{
								horizontalLineData.Append(((ArrayList)currentField.Value)[i]);
							}
							else
							{
								horizontalLineData.Append(',');
								horizontalLineData.Append(((ArrayList)currentField.Value)[i]);
							}
						}
					}
					catch (InvalidCastException)
					{
						// A failed cast adds only a separator where the title method adds a
						// "[Bad]" column, so the two lists may differ in count.
						horizontalLineData.Append(',');
					}
				}
			}
			return horizontalLineData;
		}

		/// <summary>
		/// Gets the column headings for a column of data in the INF file.
		/// </summary>
		/// <param name="theRecordNumber">The type of record to search 
		/// for the field (e.g. To find a field in all 1001 records type
		/// 1001.</param>
		/// <param name="theFieldIndex">The id of the field to get data for.</param>
		/// <returns>An array list containing the column headings.</returns>
		public ArrayList GetVerticalColumnHeadings(int theRecordNumber, int theFieldIndex)
		{
			ArrayList columnHeadings = new ArrayList();
			int count = 0;
			ResetFoundRecord();
			// The record number is searched for as a record id string.
			while (FindNextRecord(theRecordNumber.ToString(System.Globalization.CultureInfo.CurrentCulture)))
			{
				try
				{
					// Add heading.
					string title;
					title = "Record" + myFoundRecord.Header.RecordNumber + "[" +  count + "]." + myFoundRecord[theFieldIndex].Name;
					columnHeadings.Add(title);
					count ++;
				}
				catch (FieldNotFoundException)
				{
				}
			}
			return columnHeadings;
		}

		/// <summary>
		/// Gets the data for a vertical column.
		/// </summary>
		/// <param name="theRecordNumber">The type of record to search 
		/// for the field (e.g. To find a field in all 1001 records type
		/// 1001.</param>
		/// <param name="theFieldIndex">The id of the field to get data for.</param>
		/// <returns>An arraylist conatining the data.</returns>
		public ArrayList GetVerticalValues(int theRecordNumber, int theFieldIndex)
		{
			ArrayList verticalLineData = new ArrayList();
			int count = 0;
			verticalLineData = new ArrayList();
			ResetFoundRecord();
			while (FindNextRecord(theRecordNumber.ToString(System.Globalization.CultureInfo.CurrentCulture)))
			{
				try
				{
					verticalLineData.Add(myFoundRecord[theFieldIndex].Value);
					count ++;
				}
				catch (FieldNotFoundException)
				{
				}
			}
			return verticalLineData;
		}
		#endregion Methods

		#region Private Methods (4) 

		/// <summary>
		/// Gets the name of the original file with a different extension name.
		/// </summary>
		/// <param name="theOriginalName">The original extension name.</param>
		/// <param name="theExtension">The new extension of the file.</param>
		/// <returns>The name of the original file with a different extension name.</returns>
		/// <example>If the original file is FileName.DAT, and theExtension is .INF, this method
		/// returns FileName.INF</example>
		private string GetNameWithExtension(string theOriginalName, string theExtension)
		{
			// Check the start edge condtion
			if (theOriginalName.EndsWith(theExtension))
			{
				return theOriginalName;
			}
			else
			{
				// Check for more start edge conditions
				if (theOriginalName.Length < theExtension.Length)
				{
					return theOriginalName;
				}
				return theOriginalName.Substring(0, theOriginalName.Length - theExtension.Length) + theExtension;
			}
		}

		/// <summary>
		/// Gets an array list containing the descriptions of the specified fields.
		/// </summary>
		/// <param name="theFields">An arraylist containing fields.</param>
		/// <returns>An arraylist containing the fields' description.</returns>
		private ArrayList GetFieldDescriptions(ArrayList theFields)
		{
			ArrayList descriptions = new ArrayList();
			string description = "";
			
			int i = 0;
			foreach (Field field in theFields)
			{
				if (field.DataType == DataType.ByteMap)
				{
					byte[] storedBytes = (byte[])field.Value;
					// The bytes are reversed before being placed in a BitArray, so bit j of the
					// result indexes the description map. BitArray reads bytes least significant
					// bit first, so bit 0 is the lowest bit of the field's last stored byte.
					byte[] reversedArray = new byte[field.Size];
					int b = field.Size - 1;
					int c = 0;
					while (b > -1)
					{
						reversedArray[c] = storedBytes[b];
						b --;
						c ++;
					}
					BitArray source = new BitArray(reversedArray);
					string tempDescription = "= { ";
					int count = 0;
					string possVal = "";
					PossibleValue pv = null;
					// Only as many bits as there are map entries are tested. If the map has more
					// entries than field.Size * 8 bits, this throws.
					for (int j = 0; j < field.ValueDescriptionMap.Count; j ++)
					{
						if (source[j])
						{
							pv = (PossibleValue)field.ValueDescriptionMap[j];
							
							// A set bit with no map entry is listed with an empty description.
							possVal = "";
							if (pv != null)
							{
								possVal = pv.Description;
							}
							
							if (count != 0)
							{
								tempDescription += ", " + possVal;
							}
							else
							{
								tempDescription += possVal;
							}
							count ++;
						}
					}
					tempDescription += " }";
					description = field.Name + tempDescription;
				}
				else if (field.Dimensions > 0)
				{
					description = field.Name + ": Array";
				}
				else if (field.ValueDescriptionMap.Count > 0)
				{
					string descriptionValue = "";
					if (!field.HasBitMap)
					{
						PossibleValue pv = null;
						string possVal = "";
						// String values are trimmed and blank ones get no description. A missing
						// key makes pv null, and that case is reported as "Unknown".
						if (field.DataType == DataType.String)
						{
							string temp = field.Value.ToString().Trim();
							if (temp.Length > 0)
							{
								try
								{
									pv = (PossibleValue)field.ValueDescriptionMap[temp];
									possVal = pv.Description;
								}
								catch (NullReferenceException)
								{
									possVal = "Unknown";
								}
							}
						}
						else
						{
							try
							{
								pv = (PossibleValue)field.ValueDescriptionMap[field.Value.ToString()];
								possVal = pv.Description;
							}
							catch (NullReferenceException)
							{
								possVal = "Unknown";
							}
						}
						descriptionValue = possVal;
					}
					description = field.Name + " = " + field.Value + " (" + descriptionValue + ")";
				}
				else
				{
					if (field.IsSigned)
					{
						// For a signed field, a stored value reading 255 is shown as -1. Other
						// values are printed as stored.
						if (field.Value.ToString() == "255")
						{
							description = field.Name + " = -1";
						}
						else
						{
							description = field.Name + " = " + field.Value;
						}
					}
					else
					{
						description = field.Name + " = " + field.Value;
					}
				}
				descriptions.Add(description);
				i ++;
			}
			return descriptions;
		}

		/// <summary>
		/// Resets the information for finding a record.
		/// </summary>
		private void ResetFoundRecord()
		{
			myFoundRecordIndex = 0;
		}

		/// <summary>
		/// Finds the next record of the specified type
		/// </summary>
		/// <param name="theId">the string indicating the type of record to find.</param>
		/// <returns>True if the next record was found.  False if there are no other records of the specified id.</returns>
		private bool FindNextRecord(string theId)
		{
			// Switching to a different id restarts the search from the first record, while a
			// repeated id continues from the last position. This cursor state is shared across all
			// public methods.
			if (!myPreviousSearchedRecordId.Equals(theId))
			{
				myFoundRecordIndex = 0;
			}
			myPreviousSearchedRecordId = theId;

			// GetNextRecord advances myFoundRecordIndex by reference. myFoundRecord is set to null
			// when nothing more matches.
			if ((myFoundRecord = myInfFile.GetNextRecord(theId,ref myFoundRecordIndex)) != null)
				return true;

			return false;
		}

		#endregion Private Methods
	}

	/// <summary>
	/// Type enumeration
	/// </summary>
	public enum DT
	{
		/// <summary>
		/// The byte data type (e.g. char or byte in C/C++)
		/// </summary>
		Byte,
		/// <summary>
		/// The int data type (e.g. int in C/C++/Java/C#)
		/// </summary>
		Int32,
		/// <summary>
		/// The short data type (e.g. short in C/C++/Java/C#)
		/// </summary>
		Int16,
		/// <summary>
		/// The unsigned int data type (e.g. unsigned int in C/C++, uint in C#)
		/// </summary>
		UInt32,
		/// <summary>
		/// The unsigned short data type (e.g. unsigned short in C/C++, ushort in C#)
		/// </summary>
		UInt16,
		/// <summary>
		/// The float data type (e.g. float in C/C++/C#)
		/// </summary>
		Single,
		/// <summary>
		/// The double data type (e.g. double in C/C++/Java/C#)
		/// </summary>
		Double,
		/// <summary>
		/// The String data type (e.g. String in Java, std::string in STL)
		/// </summary>
		String,
		/// <summary>
		/// The boolean data type (e.g. Boolean in Java, bool in C#)
		/// </summary>
		Boolean,
		/// <summary>
		/// The data is an array
		/// </summary>
		Array,
		/// <summary>
		/// The data is a bitmap
		/// </summary>
		ByteMap
	}
}
