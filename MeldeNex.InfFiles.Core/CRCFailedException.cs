/*
 * Carries the CRC stored in a file field alongside the CRC computed from the data, so a handler
 * can report both; the two values survive serialization as named entries.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
namespace MeldeNex.InfFiles.Core {

	/// <summary>
	/// Summary description for CRCFailedException.
	/// </summary>
	[Serializable()]
		public class CRCFailedException : ApplicationException, ISerializable		
	{
		/// <summary>
		/// Stays 0 unless the two-short constructor or deserialization sets it.
		/// </summary>
		private short myInfFieldCRC = 0;
		private short myCalculatedCRC = 0;

		public short	InfFieldCRC		{ get { return myInfFieldCRC;		}}
		public short	CalculatedCRC	{ get { return myCalculatedCRC;		}}

		public CRCFailedException() {
		}

		public CRCFailedException(string theMessage) : base(theMessage)	{}
		public CRCFailedException(string theMessage,Exception theInnerException) : base(theMessage,theInnerException) {
		}

		/// <summary>
		/// Restores both CRCs by reading each entry back as a string and parsing it with the
		/// current UI culture; the entry names must match those written in GetObjectData.
		/// </summary>
		protected CRCFailedException(SerializationInfo info, StreamingContext context) : base(info,context) {
			myInfFieldCRC		=  short.Parse(info.GetString("myInfFieldCRC"		) , CultureInfo.CurrentUICulture);
			myCalculatedCRC		=  short.Parse(info.GetString("myCalculatedCRC"		) , CultureInfo.CurrentUICulture);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)	{
			info.AddValue("myInfFieldCRC",		myInfFieldCRC		);
			info.AddValue("myCalculatedCRC",	myCalculatedCRC		);
			base.GetObjectData(info,context);
		}
		public CRCFailedException(short theInfFieldCRC,short theCalculatedCRC) {
			myInfFieldCRC		= theInfFieldCRC;
			myCalculatedCRC		= theCalculatedCRC;
		}
	}
}
