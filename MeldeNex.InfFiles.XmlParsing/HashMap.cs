namespace MeldeNex.InfFiles.XmlParsing
{
    using System.Collections;

    /// <summary>
    /// Maps a FieldIndexType, such as "DATA_TYPE#", to the table of PossibleValues read inside
    /// that FieldIndex element.
    /// </summary>
    public class HashMap
    {
        private Hashtable myTables = new Hashtable();

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="HashMap"/> class.
        /// </summary>
        public HashMap()
        {
        }

        /// <summary>
        /// Puts a copy of each table of theHashMap in the new map; the PossibleValues themselves
        /// stay shared, so clearing a table of theHashMap leaves this map's tables filled.
        /// </summary>
        public HashMap(HashMap theHashMap)
        {
            foreach (DictionaryEntry entry in theHashMap.myTables)
            {
                this.myTables.Add(entry.Key, new Hashtable((Hashtable)entry.Value));
            }
        }

        public void Add(string theKey, Hashtable theTable)
        {
            this.myTables.Add(theKey, theTable);
        }

        public void Clear()
        {
            this.myTables.Clear();
        }

        /// <summary>
        /// Gives the Description of the PossibleValue stored under theValue in theKey's table, or
        /// "" when the table or the value is missing.
        /// </summary>
        public string GetDescriptionFromKey(string theKey, string theValue)
        {
            Hashtable table = (Hashtable)this.myTables[theKey];

            if (table == null || table[theValue] == null)
            {
                return "";
            }

            return ((PossibleValue)table[theValue]).Description;
        }
    }
}
