using System;
using System.Collections;
using System.Globalization;

using MeldeNex.InfFiles.Core;

namespace MeldeNex.InfFiles.Utilities
{
	/// <summary>
	///	The Datalist class data members take in information from files.
	///	The data members will be used by outside classes in order to 
	///	create new files. The constructor will take one .inf file, and
	///	create a Datalist. The Datalist contains one or more EventGroups 
	///	depending on the file being sent in. If there are more than one EventGroups, 
	///	the data for each EventGroup is stored in a different array. If there is one 
	///	EventGroup, the data is stored in one two-dimensional array.
	///	@version 1.0
	/// </summary>
	public class Datalist
	{
		//data constants
		private const string MeldeNexByteOrder = "1,2";
		private const string MeldeNexMode = "L";
		private const string MeldeNexOperatingSystem = "WIN32 on WINNT";
		private const string MeldeNexCompany = "MeldeNex Inc";
		private const string MeldeNexOperator = "SERV";

		//data members
		private string myName = "";
		private string myFilename = "";
		private ArrayList myData = new ArrayList();
		private DateTime myFileDate = DateTime.Now;
		/// <summary>
		/// Stays -1 when no event groups are given, and that value is what the writer prints as
		/// $TOT.
		/// </summary>
		private int myTotalEvents = -1;
		private ArrayList myParameters = new ArrayList();
		private ArrayList myADCResolutions = new ArrayList();
		private int myEventGroupsCount = -1;
		private string myStartRunTime = "";
		private string myEndRunTime = "";
		private string myRunName = "";
		private bool myMultipleEventGroups = false;

		public string Name
		{
			get { return myName; }
		}

		public string Filename
		{
			get { return myFilename; }
		}

		public ArrayList Data
		{
			get { return myData; }
		}

		public int NumberOfParameters
		{
			get { return myParameters.Count; }
		}

		public string ByteOrder
		{
			get { return MeldeNexByteOrder; }
		}
		
		public DateTime FileDate
		{
			get { return myFileDate; }
		}

		public string Mode
		{
			get { return MeldeNexMode; }
		}

		public int TotalEvents
		{
			get { return myTotalEvents; }
		}

		public string OperatingSystem
		{
			get { return MeldeNexOperatingSystem; }
		}

		public string Company
		{
			get { return MeldeNexCompany; }
		}

		public string Operator
		{
			get { return MeldeNexOperator; }
		}

		public ArrayList Parameters
		{
			get{ return myParameters; }
		}

		public ArrayList ADCResolutions
		{
			get { return myADCResolutions; }
		}

		public int EventGroupsCount
		{
			get { return myEventGroupsCount; }
		}

		public string StartRunTime
		{
			get { return myStartRunTime; }
		}

		public string EndRunTime
		{
			get { return myEndRunTime; }
		}

		public string RunName
		{
			get { return myRunName; }
		}

		public bool MultipleEventGroups
		{
			get { return myMultipleEventGroups; }
		}

		/// <summary>
		/// Constructor that takes in information from a file with
		/// event groups. Takes in name, file name, and a collection
		/// of event groups.
		/// </summary>
		public Datalist(string theName, string theFilename, ArrayList theEventGroups)
		{
			myName = theName;
			myFilename = theFilename;
			myEventGroupsCount = theEventGroups.Count;

			if (myEventGroupsCount > 0)
			{
				// Only the first event group supplies the run times and run name; later groups
				// contribute data, parameters and resolutions only.
				EventGroup firstEventGroup = (EventGroup)theEventGroups[0];
				myStartRunTime = firstEventGroup.RunTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture);

				//calculate end time by adding elapsed time to start time
				int addSeconds = (int)Math.Ceiling(firstEventGroup.ElapsedTime);
				// The elapsed time is rounded up to whole seconds, so 12.2 seconds after 10:00:00
				// gives an end time of 10:00:13.
				myEndRunTime = firstEventGroup.RunTime.Add(new TimeSpan(0, 0, addSeconds)).ToString("HH:mm:ss", CultureInfo.InvariantCulture);
				myRunName = firstEventGroup.RunName;

				//one event group, data array is 2 dimensional
				if (myEventGroupsCount == 1)
				{
					FillParameters(firstEventGroup);
					// GetData is indexed as [event][parameter] here; the loops below turn it into
					// one row per parameter, each holding every event.
					object[][] tempData = firstEventGroup.GetData();

					//takes data from a[][] to b[][], saves because not all elements in column will be used
					object[][] data = new object[tempData[0].Length][];

					//creates b[][] column sizes
					for (int i = 0; i < tempData[0].Length; i++)
					{
						data[i] = new object[tempData.Length];
					}

					//copies from a[][] to b[][]
					for (int i = 0; i < tempData.Length; i++)
					{
						object[] eventValues = tempData[i];

						for (int j = 0; j < eventValues.Length; j++)
						{
							data[j][i] = eventValues[j];
						}
					}

					//copies data from b[][] to myData
					for (int i = 0; i < data.Length; i++)
					{
						myData.Add(data[i]);
					}

					// After the transpose, the length of the first parameter row is the event
					// count.
					myTotalEvents = data[0].Length;

					//adds the ADC resolutions in increasing parameter order
					for (int i = 0; i < myParameters.Count; i++)
					{
						// A single group has one resolution, so it is repeated once per parameter
						// to keep ADCResolutions index-aligned with Parameters.
						myADCResolutions.Add(firstEventGroup.ADCResolution);
					}
				}
				//multiple event groups, array is 3 dimensional
				else
				{
					myMultipleEventGroups = true;

					foreach (EventGroup eventGroup in theEventGroups)
					{
						// Each group's data stays unflattened as one list entry; the writer reads
						// only element [0] of each event row, so each group acts as one parameter.
						myData.Add(eventGroup.GetData());
						FillParameters(eventGroup);

						if (myTotalEvents == -1)
						{
							// Only the first group's TotalEvents is kept; the other groups are
							// taken to hold the same number of events.
							myTotalEvents = eventGroup.TotalEvents;
						}

						myADCResolutions.Add(eventGroup.ADCResolution);
					}
				}
			}
		}

		/// <summary>
		/// Private method that copies the non-blank parameter from an event group
		/// to this class's parameter array.
		/// </summary>
		private void FillParameters(EventGroup theEventGroup)
		{
			foreach (string parameter in theEventGroup.NonBlankParameters)
			{
				// Names are trimmed so padding does not end up in the $PnN values.
				myParameters.Add(parameter.Trim());
			}
		}
	}
}
