namespace MeldeNex.InfFiles.XmlParsing
{
    /// <summary>
    /// One entry of a field's value table: a Value element keyed by its text, or a Bit element
    /// keyed by its bit number.
    /// </summary>
    public class PossibleValue
    {
        private string myDescription = "";
        private string myType = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="PossibleValue"/> class; the value is the
        /// key of its table and is not kept.
        /// </summary>
        public PossibleValue(object theValue, string theDescription, string theType)
        {
            this.myDescription = theDescription;
            this.myType = theType;
        }

        public string Description
        {
            get
            {
                return this.myDescription;
            }
        }

        public string Type
        {
            get
            {
                return this.myType;
            }
        }
    }
}
