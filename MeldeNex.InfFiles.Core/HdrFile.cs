using System;
using System.Collections;
using System.IO;
using System.Globalization;
using MeldeNex.InfFiles.XmlParsing;
namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// The event-group header file of a sample: the body of the layout's HdrInfo record, with no
	/// record header, once for each event group and back to back. A body holds the field rules of
	/// all the record's revisions in order.
	/// </summary>
	public class HdrFile : File {
		private ArrayList myEventGroups				= new ArrayList();
		private ArrayList myFields					= new ArrayList();
		private int		  myAssociatedRecordNumber	= 0;

		public ArrayList EventGroups {
			get { return myEventGroups; }
		}
		public ArrayList Fields {
			get { return myFields; }
		}
		/// <summary>
		/// The Id of the layout's HdrInfo record, whose rules decode this file.
		/// </summary>
		public int AssociatedRecordNumber {
			get { return myAssociatedRecordNumber; }
		}

		public Field this[int theIndex] {
			get {
				if (theIndex >= 0 && theIndex < myFields.Count)
					return (myFields[theIndex] as Field);
				throw new FieldNotFoundException(theIndex);
			}
		}

		public Field this[string theFieldName] {
			get {
				foreach (Field theField in myFields) {
					if (theField.Name.Equals(theFieldName))
						return theField;
				}
				throw new FieldNotFoundException(theFieldName);
			}
		}

		/// <summary>
		/// Reads the file and decodes every whole body. With theCheckValues, a file that is not a
		/// whole number of bodies, or an event group that refuses its values, throws
		/// ArgumentException; without it, at least the first body is read from the zero-padded
		/// buffer and no event group is built.
		/// </summary>
		public HdrFile(string theFileName, XmlParser theXmlParser, long theDatFileSize, bool theCheckValues) {
			myFileName = theFileName;
			try {
				myInputStream		= new FileStream(theFileName,FileMode.Open,FileAccess.Read);
			}
			catch ( FileNotFoundException ) {
				throw new FileNotFoundException();
			}
			BinaryReader theReader = new BinaryReader(myInputStream);
			myFileLength				= myInputStream.Length;
			myByteArray					= new byte[myInputStream.Length + myBufferLength];
			int numBytes				= 0;
			int totalBytes				= 0;
			try {
				while ((numBytes = theReader.Read(this.myByteArray, totalBytes, myBufferLength)) > 0) {
					totalBytes += numBytes;
				}
			}
			finally {
				theReader.Close();
			}

			ParseRecordRule theHdrParseRule = theXmlParser.HdrParseRule;
			myAssociatedRecordNumber	= int.Parse(theHdrParseRule.Id, CultureInfo.CurrentCulture);
			ArrayList theParseFieldRules = new ArrayList();
			int theBodyLength			= 0;
			foreach (RecordRevision theRevision in theHdrParseRule.Revisions) {
				foreach (ParseFieldRule theParseFieldRule in theRevision.ParseFieldRules) {
					theParseFieldRules.Add(theParseFieldRule);
					theBodyLength += theParseFieldRule.Size;
				}
			}
			if (theCheckValues && myFileLength % theBodyLength != 0) {
				throw new ArgumentException("HDR file length " + myFileLength + " is not a multiple of " + theBodyLength);
			}
			long theBodyCount = Math.Max(1, myFileLength / theBodyLength);
			for (int i = 0; i < theBodyCount; i++) {
				ReadBody(i * theBodyLength, theParseFieldRules, theDatFileSize, theCheckValues);
			}
		}

		/// <summary>
		/// Decodes one body at thePosition and, when values are checked, builds its event group
		/// from the fields flagged for event groups, as InfFile does for its records.
		/// </summary>
		private void ReadBody(int thePosition, ArrayList theParseFieldRules, long theDatFileSize, bool theCheckValues) {
			int		  theDataFormat		= 0;
			int		  theADCResolution	= 0;
			int		  theTotalEvents	= 0;
			ArrayList theParameters		= new ArrayList();
			ArrayList theVariableNames	= new ArrayList();
			ArrayList theVariableValues	= new ArrayList();
			HashMap	  theHashMap		= new HashMap();
			string	  theRunTime		= "";
			string	  theRunName		= "";
			float	  theElapsedTime	= 0;
			int		  theFieldOffset	= 0;
			foreach (ParseFieldRule theParseFieldRule in theParseFieldRules) {
				Field theField = CreateField(thePosition + theFieldOffset, theParseFieldRule, theFieldOffset);
				theField.IsSigned = theParseFieldRule.IsSigned;
				myFields.Add(theField);
				theFieldOffset += theParseFieldRule.Size;

				if (theParseFieldRule.IsEventGroupsNumberOfParameters)
					theDataFormat		= int.Parse(theField.Value.ToString(), CultureInfo.CurrentCulture);
				if (theParseFieldRule.IsEventGroupsValueResolution)
					theADCResolution	= int.Parse(theField.Value.ToString(), CultureInfo.CurrentCulture);
				if (theParseFieldRule.IsEventGroupsTotalEvents)
					theTotalEvents		= int.Parse(theField.Value.ToString(), CultureInfo.CurrentCulture);
				if (theParseFieldRule.IsEventGroupsParameters)
					theParameters.AddRange((ArrayList) theField.Value);
				if (theParseFieldRule.IsEventGroupsVariableNames)
					theVariableNames.AddRange((ArrayList) theField.Value);
				if (theParseFieldRule.IsEventGroupsVariableValues) {
					theVariableValues.AddRange((ArrayList) theField.Value);
					theHashMap			= new HashMap(theParseFieldRule.HashMap);
				}
				if (theParseFieldRule.IsEventGroupsRunTime)
					theRunTime			= theField.Value.ToString();
				if (theParseFieldRule.IsEventGroupsRunName)
					theRunName			= theField.Value.ToString();
				if (theParseFieldRule.IsEventGroupsElapsedTime)
					theElapsedTime		= float.Parse(theField.Value.ToString(), CultureInfo.CurrentCulture);
			}
			if (theCheckValues && theDataFormat != 0 && theTotalEvents != 0 && theADCResolution != 0 && theParameters.Count != 0 && theVariableNames.Count != 0 && theVariableValues.Count != 0) {
				myEventGroups.Add(new EventGroup(theDataFormat, theADCResolution, theTotalEvents, theParameters, theVariableNames, theVariableValues, theHashMap, theRunTime, theRunName, theElapsedTime, theDatFileSize));
			}
		}
	}
}
