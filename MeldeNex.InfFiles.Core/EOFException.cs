using System;
using System.Runtime.Serialization;
namespace MeldeNex.InfFiles.Core {

	/// <summary>
	/// Thrown by InfHeader when the buffer holds no further record: an all-zero header, or a
	/// length that runs past the end of the data.
	/// </summary>
	[Serializable()]
	public class EOFException : ApplicationException {
		public EOFException() {
		}

		protected EOFException(SerializationInfo info, StreamingContext context) : base(info,context) {
		}
	}
}
