/*
 * Thrown by the InfFile indexers when no record matches, carrying either the position or the id
 * that was looked up, while the other keeps its default of 0 or the empty string. Both values are
 * also written to and restored from serialization data along with the base exception state.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace MeldeNex.InfFiles.Core {
    [Serializable]
    public class InfRecordNotFoundException : System.ApplicationException ,ISerializable {
        /// <summary>
        /// Stays 0 when the exception was raised for an id, so 0 alone does not show an index
        /// lookup.
        /// </summary>
        private int myRecordIndex = 0;
        private string myRecordId = "";

        public int RecordIndex {
            get {
                return myRecordIndex;
            }
        }

        public string RecordId {
            get {
                return myRecordId;
            }
        }

        public InfRecordNotFoundException() : base() { }
        public InfRecordNotFoundException(string theMessage, Exception theInnerException) : base(theMessage, theInnerException) { }

        protected InfRecordNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {
            myRecordIndex = int.Parse(info.GetString("myRecordIndex"), CultureInfo.CurrentUICulture);
            myRecordId = info.GetString("myRecordId");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("myRecordIndex", myRecordIndex);
            info.AddValue("myRecordId", myRecordId);
            base.GetObjectData(info, context);
        }

        public InfRecordNotFoundException(int theRecordIndex) {
            myRecordIndex = theRecordIndex;
        }

        public InfRecordNotFoundException(string theRecordId) {
            myRecordId = theRecordId;
        }
    }
}
