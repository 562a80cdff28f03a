using System;
using System.Runtime.Serialization;
namespace MeldeNex.InfFiles.Core {

	/// <summary>
	/// Thrown by InfHeader for a negative record number, which marks where the instrument's
	/// init data ends; InfFile then reads the record as temporary data.
	/// </summary>
	[Serializable()]
	public class NegativeRecordNumberException : ApplicationException {
		public NegativeRecordNumberException() {
		}

		protected NegativeRecordNumberException(SerializationInfo info, StreamingContext context) : base(info,context) {
		}
	}
}
