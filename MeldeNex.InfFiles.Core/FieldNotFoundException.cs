/*
 * Exception that records the index or the name of a field that was not found, and carries both
 * through serialization by writing and reading them under matching keys.
 */
using System;
namespace MeldeNex.InfFiles.Core
{
	[Serializable()]
	public  class FieldNotFoundException : ApplicationException, System.Runtime.Serialization.ISerializable
	{
		private int myFieldIndex;

		private string myFieldName;

	 	public int FieldIndex
		{
			get 
			{
				return myFieldIndex;		
			}
		}

		public string FieldName
		{
			get
			{
				return myFieldName;
			}
		}

		public FieldNotFoundException()
		{
		}

		public FieldNotFoundException(string theMessage, Exception theInnerException)
			: base(theMessage, theInnerException)
		{
		}

		public FieldNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// The index was added as an int but is read back as a string and parsed.
			myFieldIndex = int.Parse(info.GetString("myFieldIndex"), System.Globalization.CultureInfo.CurrentUICulture);
			myFieldName = info.GetString("myFieldName");
		}

		public FieldNotFoundException(int theFieldIndex)
		{
			// Only the index is set, so FieldName stays null here; the index constructor leaves it
			// as 0.
			myFieldIndex = theFieldIndex;
		}

		public FieldNotFoundException(string theFieldName)
		{
			myFieldName = theFieldName;
		}

		void System.Runtime.Serialization. ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("myFieldIndex", myFieldIndex);
			info.AddValue("myFieldName", myFieldName);
			// The base adds its own data, such as the message.
			base.GetObjectData(info, context);
		}
	}
}
