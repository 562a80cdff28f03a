/*
 * Holds one group of events read from a data file: its layout (values per event, ADC resolution,
 * event count), its parameter list and the names and values of its variables. The constructor
 * validates the counts against the data file size and allocates one object row per event. It then
 * copies the input lists and derives the instrument type, base name, parameter name and run time.
 * DatFile then calls Fill with the raw bytes and a running offset shared with the other groups,
 * and GetData returns the filled rows.
 */
using System;
using System.Collections;
using MeldeNex.InfFiles.XmlParsing;
using System.Globalization;

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for EventGroup.
	/// </summary>
	public class EventGroup {

		/// <summary>
		/// Bits per byte: an ADC resolution becomes a byte width through Ceiling(resolution / 8),
		/// so 12 bits take 2 bytes.
		/// </summary>
		private	const		 int					myResolutionDivisor					= 8;
		private	const		 string					myDataTypeDescriptionKey			= "DATA_TYPE#";			// 5,1
		private	const		 string					myUnitTypeDescriptionKey			= "UNIT_TYPE#";			// 1

		private ArrayList		myParameters								= new ArrayList();		// 3
		private	string			myInstrumentType							= "";					// derived from 1
		private	string			myBaseName									= "";					// derived from 5,1
		private	string			myParameterName								= "";					// derived from 5,1
		private int				myDataFormat;																// 4
		private int				myADCResolution;															// 5
		private	int				myTotalEvents;																// 6
		/// <summary>
		/// Allocated in the constructor as TotalEvents rows of DataFormat slots; Fill boxes each
		/// value into it.
		/// </summary>
		private	object[][]		myData										= null;					// Events * DataFormat
		private ArrayList		myVariableNames								= new ArrayList();		// 1
		private ArrayList		myVariableValues							= new ArrayList();		// 1

		private HashMap			myHashMap									= new HashMap();		// HashMap from Inf file for this EventGroup (derived from 1)
		private DateTime		myRunTime									= DateTime.MinValue;	// Derived from 2
		private string			myRunName									= "";					// Derived from 2
		private	float			myElapsedTime;																// 7

		public int DataFormat {
				get {return myDataFormat;					}
				set {myDataFormat = value;					}
		}
		public int	 ADCResolution {
				get {return myADCResolution;				}
				set {myADCResolution = value;				}
		}
		public	int	TotalEvents		{
				get {return myTotalEvents;					}
				set {myTotalEvents	= value;				}

		}
		public string	InstrumentType	{get {return myInstrumentType;			}}

		public string	BaseName {
				get {return myBaseName;						}
		}	
		public ArrayList Parameters {
				get {return myParameters;		}
		}
		public string	ParameterName {
				get {return myParameterName;				}
		}
		public	DateTime				RunTime			{get { return myRunTime;				}}
		public	string					RunName			{get { return myRunName;				}}
		public	float					ElapsedTime			{get { return myElapsedTime;			}}

		/// <summary>
		/// Builds a new list on each access, keeping the parameters whose trimmed text is not
		/// empty.
		/// </summary>
		public	ArrayList				NonBlankParameters			{ 
			get { 
				ArrayList nonBlankParams = new ArrayList();
				foreach (string parameter in myParameters)  {
					if (parameter.Trim().Length > 0)
						nonBlankParams.Add(parameter);
				}
				return nonBlankParams; 
			}
		}
		public EventGroup ( int			theDataFormat, int		theADCResolution,
			                int			theTotalEvents, ArrayList	theParameters, 
							ArrayList  theVariableNames, ArrayList theVariableValues, 
							HashMap theHashMap, string	theRunTime, string theRunName,
							float		theElapsedTime,
							long       theDatFileSize)	{
			
			if (theTotalEvents < 0 || theDataFormat < 0)
				throw new System.ArgumentException("Invalid Event: TotalEvents = " + theTotalEvents + " DataFormat = " + theDataFormat);
			// These checks run only for a positive dat file size; more events than bytes can never
			// fit.
			if (theDatFileSize > 0 && theTotalEvents > theDatFileSize) 
				throw new System.ArgumentException("Invalid Event: TotalEvents = " + theTotalEvents);
			// Bytes per value are at least 1, so a resolution of 0 cannot divide by zero, and the
			// product is cast to long so it cannot overflow int. For example, 8000 bytes at 12-bit
			// resolution allow 4000 values: 1000 events by 4 pass, while 1000 by 5 fail.
			long theValueSize = Math.Max(1L, (long) Math.Ceiling(theADCResolution / (double) myResolutionDivisor));
			if (theDatFileSize > 0 && (long) theTotalEvents * theDataFormat > theDatFileSize / theValueSize)
				throw new System.ArgumentException("Invalid Event: TotalEvents = " + theTotalEvents + " DataFormat = " + theDataFormat);
			myDataFormat				= theDataFormat;
			myADCResolution				= theADCResolution;
			myTotalEvents				= theTotalEvents;
			myData						= new object[theTotalEvents][];
			for (int i = 0; i < theTotalEvents; i++) {
				myData[i]				= new object[theDataFormat];
			}

			for (int i = 0; i < theParameters.Count; i++) {
				myParameters.Add(theParameters[i]);
			}
			for (int i = 0; i < theVariableNames.Count; i++) {
				myVariableNames.Add(theVariableNames[i]);
			}
			for (int i = 0; i < theVariableValues.Count; i++) {
				myVariableValues.Add(theVariableValues[i]);
			}

			myHashMap					= new HashMap(theHashMap);  // Shallow Copy
// Two methods of obtaining Instrument Type (MeasurementType) 
// 1. As indicated in the Format Document, the Unit Type is accessed from the
// Variable found where the variable name attribute has a value = "UNIT_TYPE".
			  myInstrumentType			= (GetVariableDescription(myUnitTypeDescriptionKey));
// 2. The second Method for obtaining this value is to get it as indicated in the 
// Format Document from Event Group Variable where the variable name attribute = "DATA_TYPE".
// When exactly one parameter is filled, the base name is built from that value and
// the part of the parameter before the first ".", and the parameter name is the part after it.
			
			if (FilledParametersCount() == 1) {
				// With only one filled entry, the loop leaves theParameter as that entry even when
				// it is not first. For "FL1.Height", ParameterName becomes "Height" and BaseName
				// becomes the DATA_TYPE# description plus ".FL1."; without a dot, ParameterName is
				// the whole text and BaseName ends in the dot alone.
				string theParameter = myParameters[0].ToString();
				foreach (object aParameter in myParameters) {
					if (aParameter.ToString().Trim().Length > 0)
						theParameter = aParameter.ToString();
				}
				try {
					myParameterName			= theParameter.Substring(theParameter.IndexOf(".") + 1);
				}
				catch ( ArgumentOutOfRangeException ) {
					myParameterName			= "";
				}
				try {
					myBaseName				= GetVariableDescription(myDataTypeDescriptionKey) + "." + theParameter.Substring(0,theParameter.IndexOf(".") + 1);
				}
				catch ( ArgumentOutOfRangeException ) {
					myBaseName					= "";
				}
			}
			else {
				myBaseName						= GetVariableDescription(myDataTypeDescriptionKey);
			}

// Parse this Event group's RunTime and Runname Attributes.

			try {
				// A run time that DateTime.Parse rejects under the current culture leaves RunTime
				// at DateTime.MinValue.
				myRunTime						= DateTime.Parse(theRunTime.ToString(System.Globalization.CultureInfo.CurrentCulture),System.Globalization.CultureInfo.CurrentCulture);
			}
			catch ( ArgumentNullException ) {
				myRunTime						= DateTime.MinValue;
			}
			catch ( FormatException ) {
				myRunTime						= DateTime.MinValue;
			}
			myRunName						= theRunName;
			myElapsedTime					= theElapsedTime;
		}
#region DataRetrieval
		public object[][] GetData()	{
			return myData;
		}
#endregion	
		/// <summary>
		/// Reads TotalEvents times DataFormat values event by event, each ceiling(ADC resolution /
		/// 8) bytes wide. It advances theCurrentPosition by that width per value, so the next group
		/// starts where this one ends. Widths 1, 2 and 4 give boxed byte, short and int; any other
		/// width leaves the slot null but still advances the position.
		/// </summary>
		public void Fill(byte[] theRawData , ref int theCurrentPosition) {
			int theByteSize	= (int) Math.Ceiling(myADCResolution / (double) myResolutionDivisor);				
			for (int  i=0; i < myTotalEvents; i++) { 
				for(int j=0; j < myDataFormat; j++) {
					switch(theByteSize) {
								case 1:			
									myData[i][j]	= theRawData[theCurrentPosition];							break;
								case 2:
                                    try {	
										myData[i][j] = System.BitConverter.ToInt16(theRawData,theCurrentPosition);	
									}
									catch ( System.ArgumentNullException ) {
										throw new Exception("EventGroup Fill() failed with BitConverter.ToInt16 theCurrentPosition = " + theCurrentPosition.ToString(CultureInfo.CurrentCulture));
									}
									catch ( System.ArgumentOutOfRangeException ) {
										// Out-of-range reads are rethrown with the offset and the
										// event and value indices, to locate the failing value.
										throw new Exception("EventGroup Fill() failed with BitConverter.ToInt16 theCurrentPosition = " + theCurrentPosition.ToString(CultureInfo.CurrentCulture)
											+ " i = "+ i.ToString(CultureInfo.CurrentCulture) + " j = " + j.ToString(CultureInfo.CurrentCulture) ) ;
									}							
									break;
								case 4:
									try {
										myData[i][j] = BitConverter.ToInt32(theRawData,theCurrentPosition);		
									}
									catch ( System.ArgumentNullException ) {
										throw new Exception("EventGroup Fill() failed with BitConverter.ToInt16 theCurrentPosition = " + theCurrentPosition.ToString(CultureInfo.CurrentCulture));
									}
									catch ( System.ArgumentOutOfRangeException ) {
										throw new Exception("EventGroup Fill() failed with BitConverter.ToInt16 theCurrentPosition = " + theCurrentPosition.ToString(CultureInfo.CurrentCulture)
											+ " i = "+ i.ToString(CultureInfo.CurrentCulture) + " j = " + j.ToString(CultureInfo.CurrentCulture) ) ;
									}							
					break;
					}
					theCurrentPosition += theByteSize;				
				}
			}
		}
		/// <summary>
		/// Finds theKey in the variable names and takes the value at the same index from the
		/// variable values list, so both lists must stay parallel. The description comes from the
		/// hash map, or "" when the key is absent.
		/// </summary>
		private			string				GetVariableDescription(string	theKey) {
							int					currentPos = myVariableNames.IndexOf(theKey);
							if (currentPos != -1 ) {
								string theVariableValue = myVariableValues[currentPos].ToString();
								return (myHashMap.GetDescriptionFromKey(theKey,theVariableValue));
							}
							return ("");
						}

		/// <summary>
		/// Counts parameters whose trimmed text is not empty; the constructor uses the count to
		/// choose how to derive the base name.
		/// </summary>
		private			int					FilledParametersCount() {
							int filledParametersCount = 0;
							foreach (object theParameter in myParameters) {
								if (theParameter.ToString().Trim().Length > 0)
									filledParametersCount++;
							}
							return (filledParametersCount);
						}
	}
}
