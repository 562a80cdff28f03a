/*
 * An exception that carries a record number and a record length and keeps both through
 * serialization. GetObjectData stores the two fields under their field names, and the
 * deserializing constructor reads them back by those keys and parses them to int.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Globalization;
namespace MeldeNex.InfFiles.Core
{
    [Serializable()]
    public class UnknownRecordNumberException : ApplicationException, ISerializable
    {
        /// <summary>
        /// This stays zero unless the two-int constructor sets it, because the message-based
        /// constructors leave both fields at zero.
        /// </summary>
        private int myRecordNumber;
        public int RecordNumber
        {
            get { return myRecordNumber; }
        }
        private int myRecordLength;
        public int RecordLength
        {
            get { return myRecordLength; }
        }
        public UnknownRecordNumberException()
            : base() { }

        public UnknownRecordNumberException(string theMessage)
            : base(theMessage)
        { }

        public UnknownRecordNumberException(string theMessage, Exception theInnerException)
            : base(theMessage, theInnerException) { }

        // Deserializing the class
        protected UnknownRecordNumberException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Each value is read by the same key that GetObjectData used, so renaming a key on one
            // side alone breaks deserialization.
            this.myRecordNumber = int.Parse(info.GetString("myRecordNumber"), CultureInfo.CurrentUICulture);
            this.myRecordLength = int.Parse(info.GetString("myRecordLength"), CultureInfo.CurrentUICulture);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("myRecordNumber", myRecordNumber);
            info.AddValue("myRecordLength", myRecordLength);
            // This appends the base exception's own data, such as its message, to the same info.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Only this constructor fills the record fields, and it leaves the message to the base
        /// default.
        /// </summary>
        public UnknownRecordNumberException(int theRecordNumber, int theRecordLength)
        {
            myRecordNumber = theRecordNumber;
            myRecordLength = theRecordLength;
        }
    }
}
