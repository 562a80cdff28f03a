namespace MeldeNex.InfFiles.XmlParsing
{
    using System.Collections;

    /// <summary>
    /// The record rules of a layout file, in document order.
    /// </summary>
    public class ParseRecordRules
    {
        private ArrayList myRules = new ArrayList();

        public int Count
        {
            get
            {
                return this.myRules.Count;
            }
        }

        /// <summary>
        /// Gets the rule at theIndex in document order.
        /// </summary>
        public ParseRecordRule this[int theIndex]
        {
            get
            {
                return (ParseRecordRule)this.myRules[theIndex];
            }
        }

        /// <summary>
        /// Gets the rule whose Id equals theId, or null when none does.
        /// </summary>
        public ParseRecordRule this[string theId]
        {
            get
            {
                foreach (ParseRecordRule parseRecordRule in this.myRules)
                {
                    if (parseRecordRule.Id == theId)
                    {
                        return parseRecordRule;
                    }
                }

                return null;
            }
        }

        public void Add(ParseRecordRule theParseRecordRule)
        {
            this.myRules.Add(theParseRecordRule);
        }
    }
}
