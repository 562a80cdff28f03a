/*
 * Holds one record's layout: its Id, the CanEdit, CRCCheck and HdrInfo flags, a description and
 * its revisions in the order they were added. Everything but the revision list is settable, and
 * revisions can only be appended. HdrFile parses the Id as an int and joins the field rules of all
 * revisions to decode a body.
 */
namespace MeldeNex.InfFiles.XmlParsing
{
    using System.Collections;

    /// <summary>
    /// The layout of one record: its attributes and its revisions in document order.
    /// </summary>
    public class ParseRecordRule
    {
        private string myId = "";
        private bool myCanEdit = false;
        /// <summary>
        /// CRC checking is on unless it is switched off; the other flags start off.
        /// </summary>
        private bool myCRCCheck = true;
        private bool myHdrInfo = false;
        private string myDescription = "";
        /// <summary>
        /// AddRevision appends to this list, and the getter returns the live list, so callers can
        /// also change it directly.
        /// </summary>
        private ArrayList myRevisions = new ArrayList();

        public string Id
        {
            get
            {
                // HdrFile parses this with int.Parse, so an Id that is not a number throws
                // FormatException there.
                return this.myId;
            }
            set
            {
                this.myId = value;
            }
        }

        public bool CanEdit
        {
            get
            {
                return this.myCanEdit;
            }
            set
            {
                this.myCanEdit = value;
            }
        }

        public bool CRCCheck
        {
            get
            {
                return this.myCRCCheck;
            }
            set
            {
                this.myCRCCheck = value;
            }
        }

        public bool HdrInfo
        {
            get
            {
                return this.myHdrInfo;
            }
            set
            {
                this.myHdrInfo = value;
            }
        }

        public string Description
        {
            get
            {
                return this.myDescription;
            }
            set
            {
                this.myDescription = value;
            }
        }

        /// <summary>
        /// The RecordRevisions, earliest first.
        /// </summary>
        public ArrayList Revisions
        {
            get
            {
                return this.myRevisions;
            }
        }

        public void AddRevision(RecordRevision theRecordRevision)
        {
            this.myRevisions.Add(theRecordRevision);
        }

        /// <summary>
        /// Tells whether a field of any revision is a record-defined array, its element type or
        /// its structures-used count; such records have no fixed length.
        /// </summary>
        public bool HasRecordDefinedFields()
        {
            // Scans revisions and their fields in order and returns at the first match; a rule
            // with no revisions or no fields gives false.
            foreach (RecordRevision recordRevision in this.myRevisions)
            {
                foreach (ParseFieldRule parseFieldRule in recordRevision.ParseFieldRules)
                {
                    if (parseFieldRule.IsRecordDefinedArray || parseFieldRule.IsRecordDefinedArrayElementType || parseFieldRule.IsRecordDefinedArrayStructuresUsed)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
