namespace MeldeNex.InfFiles.XmlParsing
{
    using System.Collections;

    /// <summary>
    /// The fields that one revision adds to a record. Revisions are cumulative: a record whose
    /// length reaches a revision's Length holds that revision's fields after those of the
    /// revisions before it.
    /// </summary>
    public class RecordRevision
    {
        private int myMaximumLength = 0;
        private ArrayList myParseFieldRules = new ArrayList();

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordRevision"/> class; the version
        /// names the revision in the layout file and is not kept.
        /// </summary>
        public RecordRevision(string theVersion, int theMaximumLength)
        {
            this.myMaximumLength = theMaximumLength;
        }

        /// <summary>
        /// The record length, 6 header bytes included, up to the end of this revision's fields.
        /// </summary>
        public int Length
        {
            get
            {
                return this.myMaximumLength;
            }
        }

        public ArrayList ParseFieldRules
        {
            get
            {
                return this.myParseFieldRules;
            }
        }

        public int Count
        {
            get
            {
                return this.myParseFieldRules.Count;
            }
        }

        public ParseFieldRule this[int theIndex]
        {
            get
            {
                return (ParseFieldRule)this.myParseFieldRules[theIndex];
            }
        }

        public void AddParseFieldRule(ParseFieldRule theParseFieldRule)
        {
            this.myParseFieldRules.Add(theParseFieldRule);
        }
    }
}
