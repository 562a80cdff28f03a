/*
 * Holds one decoded field: the value read from a record together with the layout it was read with,
 * such as name, data, sub and display types, size, offset, value table, dimensions and bitmap
 * flag. The constructor fixes the layout, which can then only be read. Value, IsBad,
 * ErrorDescription, IsSigned and the event-group flags can be changed at any time through their
 * setters. HdrFile.ReadBody makes one Field per field rule, sets IsSigned from the rule and adds
 * the field to the file's list.
 */
using System;
using System.Collections;

namespace MeldeNex.InfFiles.Core {
    /// <summary>
    /// One decoded field of a record: its value and the layout it was read with.
    /// </summary>
    public class Field {
        private string myName = "";
        private string myDescription = "";
        private DataType myDataType = null;
        private DataType mySubType = null;
        private DataType myDisplayType = null;
        private int mySize = 0;
        private int myOffset = 0;
        private bool myHasBitMap = false;
        /// <summary>
        /// The table given to the constructor is kept by reference, not copied, so later changes to
        /// the caller's table show here too.
        /// </summary>
        private Hashtable myValueDescriptionMap = null;
        /// <summary>
        /// Also kept by reference; it must not be null, because Dimensions reads its Count.
        /// </summary>
        private ArrayList myDimensions = null;
        private object myValue = null;
        /// <summary>
        /// A new field counts as good and has empty error text; only the setters change either.
        /// </summary>
        private bool myIsBad = false;
        private string myErrorDescription = "";
        /// <summary>
        /// False after construction, since the constructor takes no signedness.
        /// </summary>
        private bool myIsSigned = false;
        /// <summary>
        /// Event-group role flags; all are false at construction and change only through their
        /// setters.
        /// </summary>
        private bool myIsEventGroupsNumberOfParameters = false;
        private bool myIsEventGroupsValueResolution = false;
        private bool myIsEventGroupsTotalEvents = false;
        private bool myIsEventGroupsParameters = false;
        private bool myIsEventGroupsVariableNames = false;
        private bool myIsEventGroupsVariableValues = false;
        private bool myIsEventGroupsRunTime = false;
        private bool myIsEventGroupsRunName = false;
        private bool myIsEventGroupsElapsedTime = false;

        /// <summary>
        /// Takes the value and the whole layout in one call; IsSigned, IsBad, ErrorDescription and
        /// the event-group flags keep their defaults until they are set.
        /// </summary>
        public Field(string theName, object theValue, string theDescription, DataType theDataType, int theSize, int theOffset, bool theSpare, Hashtable theValueDescriptionMap, DataType theSubType, DataType theDisplayType, ArrayList theDimensions, bool theHasBitMap) {
            myName = theName;
            myValue = theValue;
            myDescription = theDescription;
            myDataType = theDataType;
            mySize = theSize;
            myOffset = theOffset;
            myValueDescriptionMap = theValueDescriptionMap;
            mySubType = theSubType;
            myDisplayType = theDisplayType;
            myDimensions = theDimensions;
            myHasBitMap = theHasBitMap;
        }

        public string Name {
            get {
                return myName;
            }
        }

        public string Description {
            get {
                return myDescription;
            }
        }

        public DataType DataType {
            get {
                return myDataType;
            }
        }

        public DataType SubType {
            get {
                return mySubType;
            }
        }

        public DataType DisplayType {
            get {
                return myDisplayType;
            }
        }

        public int Size {
            get {
                return mySize;
            }
        }

        public int Offset {
            get {
                return myOffset;
            }
        }

        public bool HasBitMap {
            get {
                return myHasBitMap;
            }
        }

        public Hashtable ValueDescriptionMap {
            get {
                return myValueDescriptionMap;
            }
        }

        /// <summary>
        /// The number of dimensions; 0 for a plain value.
        /// </summary>
        public int Dimensions {
            // Throws NullReferenceException when the constructor was given a null dimension list;
            // a plain value needs an empty list to give 0.
            get {
                return myDimensions.Count;
            }
        }

        public object Value {
            get {
                return myValue;
            }
            // Replaces the value with no type check, so any later reader that casts it must expect
            // whatever type is written here.
            set {
                myValue = value;
            }
        }

        /// <summary>
        /// Nothing in this class sets it; it stays false until a caller does.
        /// </summary>
        public bool IsBad {
            get {
                return myIsBad;
            }
            set {
                myIsBad = value;
            }
        }

        /// <summary>
        /// Kept apart from IsBad: setting one leaves the other unchanged.
        /// </summary>
        public string ErrorDescription {
            get {
                return myErrorDescription;
            }
            set {
                myErrorDescription = value;
            }
        }

        /// <summary>
        /// HdrFile.ReadBody copies the rule's IsSigned here right after making the field.
        /// </summary>
        public bool IsSigned {
            get {
                return myIsSigned;
            }
            set {
                myIsSigned = value;
            }
        }

        /// <summary>
        /// HdrFile.ReadBody reads these roles from the ParseFieldRule, not from the Field, so
        /// setting them here does not change how its event groups are built.
        /// </summary>
        public bool IsEventGroupsNumberOfParameters {
            get {
                return myIsEventGroupsNumberOfParameters;
            }
            set {
                myIsEventGroupsNumberOfParameters = value;
            }
        }

        public bool IsEventGroupsValueResolution {
            get {
                return myIsEventGroupsValueResolution;
            }
            set {
                myIsEventGroupsValueResolution = value;
            }
        }

        public bool IsEventGroupsTotalEvents {
            get {
                return myIsEventGroupsTotalEvents;
            }
            set {
                myIsEventGroupsTotalEvents = value;
            }
        }

        public bool IsEventGroupsParameters {
            get {
                return myIsEventGroupsParameters;
            }
            set {
                myIsEventGroupsParameters = value;
            }
        }

        public bool IsEventGroupsVariableNames {
            get {
                return myIsEventGroupsVariableNames;
            }
            set {
                myIsEventGroupsVariableNames = value;
            }
        }

        public bool IsEventGroupsVariableValues {
            get {
                return myIsEventGroupsVariableValues;
            }
            set {
                myIsEventGroupsVariableValues = value;
            }
        }

        public bool IsEventGroupsRunTime {
            get {
                return myIsEventGroupsRunTime;
            }
            set {
                myIsEventGroupsRunTime = value;
            }
        }

        public bool IsEventGroupsRunName {
            get {
                return myIsEventGroupsRunName;
            }
            set {
                myIsEventGroupsRunName = value;
            }
        }

        public bool IsEventGroupsElapsedTime {
            get {
                return myIsEventGroupsElapsedTime;
            }
            set {
                myIsEventGroupsElapsedTime = value;
            }
        }
    }
}
