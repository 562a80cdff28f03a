/*
 * Reports that a data file's length differs from the length its event groups imply, keeping both
 * sizes and a readable description that round-trips through serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
namespace MeldeNex.InfFiles.Core {

		/// <summary>
		/// Summary description for DatFileSizeMismatchException.
		/// </summary>
		[Serializable()]
		public class DatFileSizeMismatchException : ApplicationException, ISerializable 
		{
				      
			/// <summary>
			/// In DatFile this receives the actual file length, and the next field receives the
			/// length computed from the event groups.
			/// </summary>
			private long myEventGroupsSize				= 0;
			private long myCalculatedEventGroupsSize	= 0;
			private string myDescription				= "";
			public		  long EventGroupsSize			{ get { return myEventGroupsSize;			}}
			public		  long CalculatedEventGroupsSize{ get { return myCalculatedEventGroupsSize;	}}
			public		  string Description			{ get { return myDescription;				}}
	
			public DatFileSizeMismatchException() {
			}
		

			public DatFileSizeMismatchException(long theEventGroupsSize,long theCalculatedEventGroupsSize) {
			myEventGroupsSize				= 	theEventGroupsSize;
			myCalculatedEventGroupsSize		=	theCalculatedEventGroupsSize;
			// For example, sizes 7000 and 8000 give "Actual size 7000 record 14 calculated size =
			// 8000"; this constructor passes no message to the base class.
			myDescription					= "Actual size " 
												+ myEventGroupsSize 
												+ " record 14 calculated size = " 
												+ myCalculatedEventGroupsSize;
			}
			/// <summary>
			/// Description mirrors the message here, while both sizes stay 0.
			/// </summary>
			public DatFileSizeMismatchException(string theMessage) : base(theMessage)	{
					myDescription = theMessage;
			}
            public DatFileSizeMismatchException(string theMessage,Exception theInnerException) : base(theMessage,theInnerException) {
					myDescription = theMessage;
			}
            /// <summary>
            /// Both sizes are read back as strings and parsed with the current UI culture; the
            /// entry names must match those written in GetObjectData.
            /// </summary>
            protected DatFileSizeMismatchException(SerializationInfo info, StreamingContext context) : base(info,context)		{
				myEventGroupsSize				=  long.Parse(info.GetString("myEventGroupsSize"			), CultureInfo.CurrentUICulture);
				myCalculatedEventGroupsSize		=  long.Parse(info.GetString("myCalculatedEventGroupsSize"	), CultureInfo.CurrentUICulture);
				myDescription					=  info.GetString("myDescription");
					
			}

			void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)	{
				info.AddValue("myEventGroupsSize",				myEventGroupsSize			);
				info.AddValue("myCalculatedEventGroupsSize",	myCalculatedEventGroupsSize	);
				info.AddValue("myDescription",					myDescription				);
				base.GetObjectData(info,context);
			}

        }
}
