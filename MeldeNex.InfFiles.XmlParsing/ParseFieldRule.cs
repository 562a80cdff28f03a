/*
 * Holds the layout of one field of a record revision: name, format, description, byte size, spare
 * flag, value table, dimension capacities, and flags for bitmaps, record-defined arrays and
 * event-group roles. The constructor fixes the layout and copies the value table and dimension
 * list, so the caller can reuse its own. The event-group flags, HashMap and IsSigned are set
 * afterward. HdrFile adds up Size over every rule of every revision to get a body length, makes a
 * Field for each rule, and uses the flags to pick which values feed an event group.
 */
namespace MeldeNex.InfFiles.XmlParsing
{
    using System.Collections;

    /// <summary>
    /// The layout of one field of a record revision, as read from a Field element.
    /// </summary>
    public class ParseFieldRule
    {
        private string myName = "";
        private string myFormat = "";
        private string myDescription = "";
        /// <summary>
        /// Byte count of the field; HdrFile adds these up to place each field and to get the body
        /// length, so sizes 4, 2 and 8 give a 14-byte body.
        /// </summary>
        private int mySize = 0;
        private bool mySpare = false;
        /// <summary>
        /// A copy of the table passed in, so clearing the caller's table leaves this one filled;
        /// the entries themselves stay shared.
        /// </summary>
        private Hashtable myValueDescriptions = null;
        /// <summary>
        /// A copy of the list passed in; each entry is a boxed int capacity, read back by
        /// GetDimensionCapacity.
        /// </summary>
        private ArrayList myDimensionArrayList = null;
        private bool myHasBitMap = false;
        /// <summary>
        /// If any one of these three is true, HasRecordDefinedFields returns true.
        /// </summary>
        private bool myRecordDefinedArray = false;
        private bool myRecordDefinedArrayElementType = false;
        private bool myRecordDefinedArrayStructuresUsed = false;
        /// <summary>
        /// HdrFile.ReadBody parses the values of the count, resolution and total-events roles as
        /// int and the elapsed time as float. It reads run time and name as strings and expects
        /// ArrayList values for parameters, names and values.
        /// </summary>
        private bool myEventGroupsNumberOfParameters = false;
        private bool myEventGroupsValueResolution = false;
        private bool myEventGroupsTotalEvents = false;
        private bool myEventGroupsParameters = false;
        private bool myEventGroupsVariableNames = false;
        private bool myEventGroupsVariableValues = false;
        private bool myEventGroupsRunTime = false;
        private bool myEventGroupsRunName = false;
        private bool myEventGroupsElapsedTime = false;
        /// <summary>
        /// Starts empty. For the variable-values role, HdrFile copies it with new HashMap(...), so
        /// later changes to this map do not reach event groups already built.
        /// </summary>
        private HashMap myHashMap = new HashMap();
        /// <summary>
        /// Copied to Field.IsSigned by HdrFile.ReadBody for every field it makes.
        /// </summary>
        private bool mySigned = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseFieldRule"/> class. The value table
        /// and the dimension list are copied, since XmlParser clears both for the next field.
        /// </summary>
        public ParseFieldRule(
            string theName, string theFormat, string theDescription,
            int theSize, bool theSpare, bool theRecordDefinedArrayElementType,
            bool theRecordDefinedArrayStructuresUsed, bool theRecordDefinedArray,
            Hashtable theValueDescriptions, ArrayList theDimensionArrayList,
            bool theHasBitMap)
        {
            this.myName = theName;
            this.myFormat = theFormat;
            this.myDescription = theDescription;
            this.mySize = theSize;
            this.mySpare = theSpare;
            this.myRecordDefinedArrayElementType = theRecordDefinedArrayElementType;
            this.myRecordDefinedArrayStructuresUsed = theRecordDefinedArrayStructuresUsed;
            this.myRecordDefinedArray = theRecordDefinedArray;
            // Hashtable's copy constructor rejects null, so the caller must pass a table, an empty
            // one when the field has no values.
            this.myValueDescriptions = new Hashtable(theValueDescriptions);
            // ArrayList's copy constructor rejects null too, and Dimensions relies on the list
            // being present.
            this.myDimensionArrayList = new ArrayList(theDimensionArrayList);
            this.myHasBitMap = theHasBitMap;
        }

        public string Name
        {
            get
            {
                return this.myName;
            }
        }

        public string Format
        {
            get
            {
                return this.myFormat;
            }
        }

        public string Description
        {
            get
            {
                return this.myDescription;
            }
        }

        public int Size
        {
            get
            {
                return this.mySize;
            }
        }

        public bool Spare
        {
            get
            {
                return this.mySpare;
            }
        }

        public Hashtable ValueDescriptions
        {
            get
            {
                return this.myValueDescriptions;
            }
        }

        public ArrayList DimensionArrayList
        {
            get
            {
                return this.myDimensionArrayList;
            }
        }

        public bool HasBitMap
        {
            get
            {
                return this.myHasBitMap;
            }
        }

        public bool IsRecordDefinedArray
        {
            get
            {
                return this.myRecordDefinedArray;
            }
        }

        public bool IsRecordDefinedArrayElementType
        {
            get
            {
                return this.myRecordDefinedArrayElementType;
            }
        }

        public bool IsRecordDefinedArrayStructuresUsed
        {
            get
            {
                return this.myRecordDefinedArrayStructuresUsed;
            }
        }

        public bool IsEventGroupsNumberOfParameters
        {
            get
            {
                return this.myEventGroupsNumberOfParameters;
            }
            set
            {
                this.myEventGroupsNumberOfParameters = value;
            }
        }

        public bool IsEventGroupsValueResolution
        {
            get
            {
                return this.myEventGroupsValueResolution;
            }
            set
            {
                this.myEventGroupsValueResolution = value;
            }
        }

        public bool IsEventGroupsTotalEvents
        {
            get
            {
                return this.myEventGroupsTotalEvents;
            }
            set
            {
                this.myEventGroupsTotalEvents = value;
            }
        }

        public bool IsEventGroupsParameters
        {
            get
            {
                return this.myEventGroupsParameters;
            }
            set
            {
                this.myEventGroupsParameters = value;
            }
        }

        public bool IsEventGroupsVariableNames
        {
            get
            {
                return this.myEventGroupsVariableNames;
            }
            set
            {
                this.myEventGroupsVariableNames = value;
            }
        }

        public bool IsEventGroupsVariableValues
        {
            get
            {
                return this.myEventGroupsVariableValues;
            }
            set
            {
                this.myEventGroupsVariableValues = value;
            }
        }

        public bool IsEventGroupsRunTime
        {
            get
            {
                return this.myEventGroupsRunTime;
            }
            set
            {
                this.myEventGroupsRunTime = value;
            }
        }

        public bool IsEventGroupsRunName
        {
            get
            {
                return this.myEventGroupsRunName;
            }
            set
            {
                this.myEventGroupsRunName = value;
            }
        }

        public bool IsEventGroupsElapsedTime
        {
            get
            {
                return this.myEventGroupsElapsedTime;
            }
            set
            {
                this.myEventGroupsElapsedTime = value;
            }
        }

        public HashMap HashMap
        {
            get
            {
                return this.myHashMap;
            }
            // Replaces the whole map; the getter hands out the live map, so adding tables through
            // it changes this rule.
            set
            {
                this.myHashMap = value;
            }
        }

        public bool IsSigned
        {
            get
            {
                return this.mySigned;
            }
            set
            {
                this.mySigned = value;
            }
        }

        /// <summary>
        /// The number of dimensions; 0 for a plain value.
        /// </summary>
        public int Dimensions
        {
            get
            {
                return this.myDimensionArrayList.Count;
            }
        }

        /// <summary>
        /// The Capacity of the dimension at theDimension, in document order.
        /// </summary>
        public int GetDimensionCapacity(int theDimension)
        {
            // Unboxes the stored capacity. An index not below Dimensions throws
            // ArgumentOutOfRangeException, and an entry that is not a boxed int throws
            // InvalidCastException. With capacities 4 and 16, index 1 gives 16.
            return (int)this.myDimensionArrayList[theDimension];
        }
    }
}
