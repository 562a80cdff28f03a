/*
 * Holds one parsed record: its start in the file buffer, its header, its decoded fields in order,
 * and text and flags describing its state. InfFile creates it with the start and header, fills it
 * through AddField and sets the CRC, undefined and description values while parsing. Fields are
 * found by position or by name, and both lookups throw FieldNotFoundException when nothing
 * matches.
 */
using System;
using System.Collections;

namespace MeldeNex.InfFiles.Core {
    public class Record {
        /// <summary>
        /// Absolute offset of the record's CRC field in InfFile's byte buffer; field offsets and
        /// CRC writes are relative to it.
        /// </summary>
        private int myStartingPoint = -1;
        private InfHeader myHeader = null;
        private ArrayList myFields = new ArrayList();
        private string myDescription = "";
        /// <summary>
        /// True unless parsing found a CRC mismatch.
        /// </summary>
        private bool myCRCStatus = true;
        private string myErrorDescription = "";
        /// <summary>
        /// Set for a record whose number has no parse rule; such a record gets no fields.
        /// </summary>
        private bool myUndefinedStatus = false;

        public int StartingPoint {
            get {
                return myStartingPoint;
            }
            set {
                myStartingPoint = value;
            }
        }

        public InfHeader Header {
            get {
                return myHeader;
            }
        }

        public ArrayList Fields {
            get {
                return myFields;
            }
        }

        public string Description {
            get {
                return myDescription;
            }
            set {
                myDescription = value;
            }
        }

        public Field this[int theIndex] {
            get {
                if (theIndex >= 0 && theIndex < myFields.Count)
                    return (myFields[theIndex] as Field);
                throw new FieldNotFoundException(theIndex);
            }
        }

        /// <summary>
        /// Returns the first field whose name matches, compared case-sensitively with
        /// string.Equals.
        /// </summary>
        public Field this[string theFieldName] {
            get {
                for (int loop = 0; loop < myFields.Count; loop++) {
                    if ((myFields[loop] as Field).Name.Equals(theFieldName))
                        return (myFields[loop] as Field);
                }
                throw new FieldNotFoundException(theFieldName);
            }
        }

        public bool CRCStatus {
            get {
                return myCRCStatus;
            }
            set {
                myCRCStatus = value;
            }
        }

        public string ErrorDescription {
            get {
                return myErrorDescription;
            }
            set {
                myErrorDescription = value;
            }
        }

        public bool UndefinedStatus {
            get {
                return myUndefinedStatus;
            }
            set {
                myUndefinedStatus = value;
            }
        }

        public Record(int theStartingPoint, InfHeader theHeader) {
            myStartingPoint = theStartingPoint;
            myHeader = theHeader;
        }

        /// <summary>
        /// A bad field appends a line to ErrorDescription, so one record can list several invalid
        /// fields separated by newlines, after earlier text such as Bad CRC.
        /// </summary>
        public void AddField(Field theField) {
            myFields.Add(theField);
            if (theField.IsBad) {
                if (myErrorDescription.Length == 0)
                    myErrorDescription = "Field " + theField.Name + " is invalid";
                else
                    myErrorDescription = myErrorDescription + "\nField " + theField.Name + " is invalid";
            }
        }
    }
}
