/*
 * Builds record, revision and field parsing rules from an XML definition file by streaming it once
 * with an XmlTextReader when the object is constructed. Start-element handlers reset shared
 * scratch fields and fill them from attributes. End-element handlers turn that scratch state into
 * objects and push them one level up: fields into the pending revision list, revisions into the
 * pending record, and records into ParseRecordRules. Value and Bit elements fill the
 * value-description table of the enclosing Field or FieldIndex, and Dimension elements append
 * capacities for the current Field. Callers then read the rules, the header rule, or descriptions
 * looked up by record id and flat field index.
 */
namespace MeldeNex.InfFiles.XmlParsing
{
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>
    /// The private fields are scratch state shared across Read calls. Each has meaning only between
    /// a start handler that resets it and the end handler that consumes it, so handlers depend on
    /// the document's nesting order: Record contains Revision, which contains Field, which contains
    /// FieldIndex, Value, Bit and Dimension.
    /// </summary>
    public class XmlParser
    {
        private string myFilePath = "";
        /// <summary>
        /// Created in Parse and closed in its finally block. The attribute handlers expect it to be
        /// positioned on the element that just opened.
        /// </summary>
        private System.Xml.XmlTextReader myReader = null;
        /// <summary>
        /// Gains one rule per closing Record tag. Parse never clears it, so calling Parse again
        /// appends a second copy of every record.
        /// </summary>
        private ParseRecordRules myParseRecordRules = new ParseRecordRules();
        private string myId = "";
        private bool myCanEdit = false;
        /// <summary>
        /// Unlike the other record flags this defaults to true, and ParseElementRecord resets it to
        /// true at each Record.
        /// </summary>
        private bool myCrcCheck = true;
        private bool myHdrInfo = false;
        /// <summary>
        /// Assigned only from trimmed FieldDescription text nodes, and read when a Field closes.
        /// </summary>
        private string myFieldDescription = "";
        private string myRecordDescription = "";
        private string myVersion = "";
        private int myMaximumLength = 0;
        private string myName = "";
        private string myFormat = "";
        private int mySize = 0;
        private bool mySpare = false;
        private bool myRecordDefinedArrayElementType = false;
        private bool myRecordDefinedArrayStructuresUsed = false;
        private bool myRecordDefinedArray = false;
        private bool myEventGroupsNumberOfParameters = false;
        private bool myEventGroupsValueResolution = false;
        private bool myEventGroupsVariableValues = false;
        private bool myEventGroupsTotalEvents = false;
        private bool myEventGroupsParameters = false;
        private bool myEventGroupsVariableNames = false;
        private bool myEventGroupsRunTime = false;
        private bool myEventGroupsRunName = false;
        private bool myEventGroupsElapsedTime = false;
        /// <summary>
        /// Maps a FieldIndexType string to the value table gathered inside that FieldIndex. A new
        /// map is assigned at each Field start, and a copy is built into the field rule when the
        /// Field closes.
        /// </summary>
        private HashMap myHashMap = new HashMap();
        private int myPossibleBitValue = 0;
        private string myPossibleValueValue = "";
        private string myPossibleValueDescription = "";
        private string myPossibleValueType = "";
        private string myFieldIndexType = "";
        /// <summary>
        /// The table that Value and Bit elements add to. Value keys are strings and Bit keys are
        /// boxed ints, so "1" and 1 are distinct keys. A new table is assigned at each FieldIndex
        /// start, and the table is emptied after each Field closes.
        /// </summary>
        private Hashtable myValueDescriptionHashtable = new Hashtable();
        /// <summary>
        /// Revisions finished since the last Record closed; moved into the record rule and then
        /// cleared.
        /// </summary>
        private ArrayList myRevisionArrayList = new ArrayList();
        /// <summary>
        /// Field rules finished since the last Revision closed; moved into the revision and then
        /// cleared.
        /// </summary>
        private ArrayList myFieldArrayList = new ArrayList();
        /// <summary>
        /// Capacities of the current Field's Dimension elements in document order, one entry per
        /// element; cleared at the next Field start.
        /// </summary>
        private ArrayList myFieldDimensionArrayList = new ArrayList();
        /// <summary>
        /// Becomes true once any Bit element appears in the current Field, and is reset at the next
        /// Field start.
        /// </summary>
        private bool myHasBitMap = false;
        private bool mySigned = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlParser"/> class.
        /// </summary>
        public XmlParser(string theFilePath)
        {
            // The whole file is parsed here, so a constructed instance already holds every record.
            // Only FileNotFoundException and XmlException are caught and rethrown as the same
            // type; other exceptions, such as those from number parsing, reach the caller
            // unchanged.
            try 
            {
                this.myFilePath = theFilePath;
                this.Parse();
            }
            catch (System.IO.FileNotFoundException) 
            {
                throw new System.IO.FileNotFoundException();
            }
            catch (System.Xml.XmlException) 
            {
                throw new System.Xml.XmlException();
            }
        }

        public ParseRecordRules ParseRecordRules
        {
            get
            {
                return this.myParseRecordRules;
            }
        }

        public ParseRecordRule HdrParseRule
        {
            get
            {
                // Linear scan in record order, so the first record flagged HdrInfo wins if several
                // are flagged.
                for (int i = 0; i < this.myParseRecordRules.Count; i++)
                {
                    if (this.myParseRecordRules[i].HdrInfo)
                    {
                        return this.myParseRecordRules[i];
                    }
                }

                // Reached when no record had an HdrInfo attribute that parsed as true.
                return null;
            }
        }

        public void Parse()
        {
            // Holds the name of the most recently opened element and is not updated by end tags.
            // The Text case therefore matches text against the element that opened last.
            string elementName = "";

            try 
            {
                this.myReader = new System.Xml.XmlTextReader(this.myFilePath);
                // With whitespace handling set to None, whitespace-only nodes are not returned, so
                // the loop sees only elements, end tags and real text.
                this.myReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
                // A null resolver stops the reader from fetching external DTDs or entities.
                this.myReader.XmlResolver = null;
            }
            catch (System.Xml.XmlException) 
            {
                throw new System.Xml.XmlException();
            }

            try 
            {
                // Each Read advances one node. Handlers that move onto attributes call
                // MoveToElement before returning, so the next Read continues from the element
                // itself.
                while (this.myReader.Read())
                {
                    switch (this.myReader.NodeType) 
                    {
                        case XmlNodeType.Element:
                            elementName = this.myReader.Name;
                            {
                                // string.IsInterned returns the pooled copy of any name equal to a
                                // case literal (literals are interned) and null otherwise. An
                                // unknown element therefore matches no case and is skipped.
                                switch( string.IsInterned(elementName) ) 
                                {
                                    case "Record":
                                        this.ParseElementRecord();
                                        break;
                                    case "Revision":
                                        this.ParseElementRevision();
                                        break;
                                    case "Field":
                                        this.ParseElementField();
                                        break;
                                    case "FieldIndex":
                                        this.ParseElementFieldIndex();
                                        break;
                                    case "Value": 
                                        this.ParseElementValue();
                                        break;
                                    case "Bit": 
                                        this.ParseElementBit();
                                        break;
                                    case "Dimension":
                                        this.ParseElementDimension();
                                        break;
                                }
                            }
                            break;
                        case XmlNodeType.Text:
                            {
                                // Only text directly under a FieldDescription element is kept;
                                // text under any other element is ignored.
                                switch( string.IsInterned(elementName) ) 
                                {
                                    case "FieldDescription":
                                        this.myFieldDescription = this.myReader.Value.Trim();
                                        break;
                                }
                            }
                            break;
                        case XmlNodeType.EndElement:
                            {
                                // Self-closing elements produce no EndElement node. Record,
                                // Revision, Field and FieldIndex must have closing tags, or their
                                // end handlers never run and nothing is added one level up.
                                switch( string.IsInterned(this.myReader.Name) ) 
                                {
                                    case "Record":
                                        this.ParseEndElementRecord();
                                        break;
                                    case "Revision":
                                        this.ParseEndElementRevision();
                                        break;
                                    case "Field":
                                        this.ParseEndElementField();
                                        break;
                                    case "FieldIndex":
                                        // Registers the value table that this FieldIndex filled
                                        // under its type string. ParseElementFieldIndex assigns a
                                        // new table at each FieldIndex start, so separate indexes
                                        // do not share one table.
                                        this.myHashMap.Add(myFieldIndexType, myValueDescriptionHashtable);
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
                throw new System.Xml.XmlException();
            }
            finally
            {
                // Runs on both success and failure, so the file handle is released even when an
                // exception propagates to the constructor.
                this.myReader.Close();
            }
        }

        /// <summary>
        /// Gets the parse description.
        /// </summary>
        /// <param name="theRecordId">Id of the record.</param>
        /// <param name="theFieldIndex">Index of the field.</param>
        public string GetParseDescription(string theRecordId, int theFieldIndex)
        {
            // A field index of -1 selects the record's own description, which comes from the
            // Record element's Name attribute.
            if (theFieldIndex == -1)
            {
                return this.myParseRecordRules[theRecordId].Description;
            }

            // Counts field rules across all revisions in document order. For example, with
            // revisions of 3 and 2 fields, indexes 0–2 hit the first revision and index 4 returns
            // the second field of the second revision.
            int index = 0;
            ParseRecordRule parseRecordRule = this.myParseRecordRules[theRecordId];

            foreach (RecordRevision recordRevision in parseRecordRule.Revisions)
            {
                foreach (ParseFieldRule parseFieldRule in recordRevision.ParseFieldRules)
                {
                    if (index == theFieldIndex)
                    {
                        return parseFieldRule.Description;
                    }

                    index++;
                }
            }

            // Returned when the index is past the last field or is negative and not -1, since the
            // counter starts at 0.
            return "";
        }

        private void ParseEndElementField()
        {
            // Built from the scratch state of the Field that just closed, including any
            // FieldDescription text, Value/Bit table entries and Dimension capacities gathered
            // since its start tag.
            ParseFieldRule parseFieldRule = new ParseFieldRule(
                this.myName, this.myFormat, this.myFieldDescription,
                this.mySize, this.mySpare, this.myRecordDefinedArrayElementType,
                this.myRecordDefinedArrayStructuresUsed, this.myRecordDefinedArray,
                this.myValueDescriptionHashtable, this.myFieldDimensionArrayList,
                this.myHasBitMap);

            parseFieldRule.IsEventGroupsNumberOfParameters = this.myEventGroupsNumberOfParameters;
            parseFieldRule.IsEventGroupsValueResolution = this.myEventGroupsValueResolution;
            parseFieldRule.IsEventGroupsTotalEvents = this.myEventGroupsTotalEvents;
            parseFieldRule.IsEventGroupsParameters = this.myEventGroupsParameters;
            parseFieldRule.IsEventGroupsVariableNames = this.myEventGroupsVariableNames;
            parseFieldRule.IsEventGroupsVariableValues = this.myEventGroupsVariableValues;
            parseFieldRule.IsEventGroupsRunTime = this.myEventGroupsRunTime;
            parseFieldRule.IsEventGroupsRunName = this.myEventGroupsRunName;
            parseFieldRule.IsEventGroupsElapsedTime = this.myEventGroupsElapsedTime;
            // Built from the FieldIndex tables registered since this Field opened.
            parseFieldRule.HashMap = new HashMap(this.myHashMap);

            // The rule waits here until the enclosing Revision closes.
            this.myFieldArrayList.Add(parseFieldRule);
            // Emptied only after the rule has been constructed from it. Clearing earlier would
            // hand the constructor an empty table.
            this.myValueDescriptionHashtable.Clear();

            parseFieldRule.IsSigned = this.mySigned;
        }

        private void ParseEndElementRevision()
        {
            // Uses the Version and MaximumLength captured when the Revision opened, together with
            // every field closed since then, in order.
            RecordRevision recordRevision = new RecordRevision(this.myVersion, this.myMaximumLength);

            for (int i = 0; i < this.myFieldArrayList.Count; i++)
            {
                recordRevision.AddParseFieldRule(((ParseFieldRule)this.myFieldArrayList[i]));
            }

            this.myRevisionArrayList.Add(recordRevision);
            // Cleared so that fields of the next revision do not repeat this revision's fields.
            this.myFieldArrayList.Clear();
        }

        private void ParseEndElementRecord()
        {
            // Assembles the record from the attributes captured at its start tag and the revisions
            // closed inside it.
            ParseRecordRule parseRecordRule = new ParseRecordRule();

            parseRecordRule.Id = this.myId;
            parseRecordRule.CanEdit = this.myCanEdit;
            parseRecordRule.CRCCheck = this.myCrcCheck;
            parseRecordRule.HdrInfo = this.myHdrInfo;
            parseRecordRule.Description = this.myRecordDescription;

            for (int i = 0; i < this.myRevisionArrayList.Count; i++)
            {
                parseRecordRule.AddRevision((RecordRevision)this.myRevisionArrayList[i]);
            }

            this.myParseRecordRules.Add(parseRecordRule);

            // Cleared so the next Record starts with no revisions.
            this.myRevisionArrayList.Clear();
        }

        private void ParseElementDimension()
        {
            // Stays 0 when no Capacity attribute is present, so every Dimension element still
            // appends exactly one entry.
            int dimensionCapacity = 0;

            if (this.myReader.HasAttributes)
            {
                for (int i = 0; i < this.myReader.AttributeCount; i++)
                {
                    try 
                    {
                        this.myReader.MoveToAttribute(i);
                    }
                    catch (System.ArgumentOutOfRangeException) 
                    {
                        throw new System.ArgumentOutOfRangeException();
                    }

                    switch (string.IsInterned(this.myReader.Name))
                    {
                        case "Number":
                            try
                            {
                                // Number is parsed only so that a non-integer value throws; the
                                // parsed result is not stored.
                                int.Parse(this.myReader.Value, System.Globalization.CultureInfo.CurrentUICulture);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        case "Capacity":
                            try
                            {
                                // int.Parse uses the current UI culture's number format, so
                                // accepted digit and sign forms depend on that culture.
                                dimensionCapacity = int.Parse(this.myReader.Value, System.Globalization.CultureInfo.CurrentUICulture);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                    }
                }

                // Moves the reader back from the last attribute to the element before the main
                // loop reads on.
                this.myReader.MoveToElement();
            }

            // Appended even when the element has no attributes, which keeps positions aligned with
            // the Dimension elements.
            this.myFieldDimensionArrayList.Add(dimensionCapacity);
        }

        private void ParseElementBit()
        {
            // Reset first so a Bit without a Bit or Description attribute takes 0 or "" rather
            // than the previous element's values.
            this.myPossibleBitValue = 0;
            this.myPossibleValueDescription = "";
            // Set before the attribute check, so even an attribute-less Bit marks the field as
            // having a bit map.
            this.myHasBitMap = true;

            if (this.myReader.HasAttributes)
            {
                for (int i = 0; i < this.myReader.AttributeCount; i++)
                {
                    try 
                    {
                        this.myReader.MoveToAttribute(i);
                    }
                    catch (System.ArgumentOutOfRangeException) 
                    {
                        throw new System.ArgumentOutOfRangeException();
                    }

                    switch (string.IsInterned(this.myReader.Name))
                    {
                        case "Bit":
                            try
                            {
                                // The bit number becomes an int key. For example, Bit="3" is
                                // stored under the boxed integer 3, not the string "3".
                                this.myPossibleBitValue = int.Parse(this.myReader.Value, System.Globalization.CultureInfo.CurrentUICulture);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        case "Description":
                            this.myPossibleValueDescription = this.myReader.Value;
                            break;
                    }
                }

                // A PossibleValue is created and stored only when the element has attributes; a
                // Bit with no attributes adds nothing to the table.
                PossibleValue possibleValue = new PossibleValue(this.myPossibleBitValue, this.myPossibleValueDescription, "");

                try
                {
                    // Hashtable.Add throws ArgumentException on a duplicate key. Two Bit elements
                    // with the same number in one table therefore stop the parse.
                    this.myValueDescriptionHashtable.Add(this.myPossibleBitValue, possibleValue);
                }
                catch (System.ArgumentNullException)
                {
                    throw new System.ArgumentNullException();
                }
                catch (System.ArgumentException)
                {
                    throw new System.ArgumentException();
                }

                this.myReader.MoveToElement();
            }
        }

        private void ParseElementValue()
        {
            // Reset so missing attributes fall back to empty strings instead of the previous
            // Value's data.
            this.myPossibleValueValue = "";
            this.myPossibleValueDescription = "";
            this.myPossibleValueType = "";

            if (this.myReader.HasAttributes)
            {
                for (int i = 0; i < this.myReader.AttributeCount; i++)
                {
                    try
                    {
                        this.myReader.MoveToAttribute(i);
                    }
                    catch (System.ArgumentOutOfRangeException)
                    {
                        throw new System.ArgumentOutOfRangeException();
                    }

                    switch (string.IsInterned(this.myReader.Name))
                    {
                        case "Value":
                            this.myPossibleValueValue = this.myReader.Value;
                            break;
                        case "Description":
                            this.myPossibleValueDescription = this.myReader.Value;
                            break;
                        case "Type":
                            this.myPossibleValueType = this.myReader.Value;
                            break;
                    }
                }

                PossibleValue possibleValue = null;

                // Inside a FieldIndex the index type overrides any Type attribute on the Value;
                // myFieldIndexType is cleared by the next FieldIndex or Field.
                if (this.myFieldIndexType.Length > 0)
                {
                    possibleValue = new PossibleValue(this.myPossibleValueValue, this.myPossibleValueDescription, this.myFieldIndexType);
                }
                else
                {
                    possibleValue = new PossibleValue(this.myPossibleValueValue, this.myPossibleValueDescription, this.myPossibleValueType);
                }

                try
                {
                    // Keyed by the Value attribute string, so repeating a value within the same
                    // table throws ArgumentException from Add.
                    this.myValueDescriptionHashtable.Add(this.myPossibleValueValue, possibleValue);
                }
                catch (System.ArgumentNullException)
                {
                    throw new System.ArgumentNullException();
                }
                catch (System.ArgumentException)
                {
                    throw new System.ArgumentException();
                }

                // Returns the reader to the element node after the attributes have been read.
                this.myReader.MoveToElement();
            }
        }

        private void ParseElementFieldIndex()
        {
            // A new table is assigned rather than cleared, because the previous FieldIndex's table
            // is still referenced from myHashMap.
            this.myValueDescriptionHashtable = new Hashtable();
            // Cleared first so a FieldIndex without a FieldIndexType attribute does not inherit
            // the previous type.
            this.myFieldIndexType = "";

            if (this.myReader.HasAttributes)
            {
                for (int i = 0; i < this.myReader.AttributeCount; i++)
                {
                    try
                    {
                        this.myReader.MoveToAttribute(i);
                    }
                    catch (System.ArgumentOutOfRangeException)
                    {
                        throw new System.ArgumentOutOfRangeException();
                    }

                    switch (string.IsInterned(this.myReader.Name))
                    {
                        case "FieldIndexType":
                            this.myFieldIndexType = this.myReader.Value;
                            break;
                    }
                }
            }
        }

        private void ParseElementField()
        {
            // Resets every per-field value so that attributes absent from this Field take defaults
            // rather than the previous Field's values.
            this.myName = "";
            this.myFormat = "";
            this.mySize = 0;
            this.mySpare = false;
            this.myRecordDefinedArrayElementType = false;
            this.myRecordDefinedArrayStructuresUsed = false;
            this.myRecordDefinedArray = false;
            this.myHasBitMap = false;
            this.myEventGroupsNumberOfParameters = false;
            this.myEventGroupsValueResolution = false;
            this.myEventGroupsVariableValues = false;
            this.myEventGroupsTotalEvents = false;
            this.myEventGroupsParameters = false;
            this.myEventGroupsVariableNames = false;
            this.myEventGroupsRunTime = false;
            this.myEventGroupsRunName = false;
            this.myEventGroupsElapsedTime = false;
            // A new map is assigned, so tables registered for the previous field stay with the
            // copy already built into that field's rule.
            this.myHashMap = new HashMap();
            this.myFieldIndexType = "";
            this.myFieldDimensionArrayList.Clear();
            this.mySigned = false;

            if (this.myReader.HasAttributes)
            {
                for (int i = 0; i < this.myReader.AttributeCount; i++)
                {
                    try
                    {
                        this.myReader.MoveToAttribute(i);
                    }
                    catch
                    {
                        throw new System.Exception();
                    }

                    switch (string.IsInterned(this.myReader.Name))
                    {
                        case "Name":
                            this.myName = this.myReader.Value;
                            break;
                        case "Format":
                            this.myFormat = this.myReader.Value;
                            break;
                        // Size must be an integer in the current UI culture's format; any parse
                        // failure is rethrown as a plain Exception.
                        case "Size":
                            try
                            {
                                this.mySize = int.Parse(this.myReader.Value, System.Globalization.CultureInfo.CurrentUICulture);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        // bool.Parse accepts "true" or "false" in any letter case with surrounding
                        // whitespace; any other text throws.
                        case "Spare":
                            try
                            {
                                this.mySpare = bool.Parse(this.myReader.Value);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        case "RecordDefinedArrayElementType":
                            try
                            {
                                this.myRecordDefinedArrayElementType = bool.Parse(this.myReader.Value);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        case "RecordDefinedArrayStructuresUsed":
                            try
                            {
                                this.myRecordDefinedArrayStructuresUsed = bool.Parse(this.myReader.Value);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        case "RecordDefinedArray":
                            try
                            {
                                this.myRecordDefinedArray = bool.Parse(this.myReader.Value);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        // The EventGroups flags and Signed are parsed without a wrapper, so an
                        // invalid value surfaces as the FormatException from bool.Parse.
                        case "EventGroupsNumberOfParameters":
                            this.myEventGroupsNumberOfParameters = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsValueResolution":
                            this.myEventGroupsValueResolution = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsTotalEvents":
                            this.myEventGroupsTotalEvents = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsVariableValues":
                            this.myEventGroupsVariableValues = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsParameters":
                            this.myEventGroupsParameters = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsVariableNames":
                            this.myEventGroupsVariableNames = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsRunTime":
                            this.myEventGroupsRunTime = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsRunName":
                            this.myEventGroupsRunName = bool.Parse(this.myReader.Value);
                            break;
                        case "EventGroupsElapsedTime":
                            this.myEventGroupsElapsedTime = bool.Parse(this.myReader.Value);
                            break;
                        case "Signed":
                            this.mySigned = bool.Parse(this.myReader.Value);
                            break;
                    } 
                }

                // Moves the reader back to the Field element so later Value, Bit, FieldIndex and
                // Dimension children are read normally.
                this.myReader.MoveToElement();
            }
        }

        private void ParseElementRevision()
        {
            // Reset at each Revision start so a missing Version or MaximumLength yields "" or 0.
            this.myVersion = "";
            this.myMaximumLength = 0;

            if (this.myReader.HasAttributes) 
            {
                for (int i = 0; i < this.myReader.AttributeCount; i++)
                {
                    try 
                    {
                        this.myReader.MoveToAttribute(i);
                    }
                    catch (System.ArgumentOutOfRangeException) 
                    {
                        throw new System.Exception();
                    }

                    switch( string.IsInterned(this.myReader.Name) ) 
                    {
                        case "Version":
                            this.myVersion = this.myReader.Value;
                            break;
                        case "MaximumLength":
                            try
                            {
                                // MaximumLength is parsed with the current UI culture; a
                                // non-integer value is rethrown as a plain Exception.
                                this.myMaximumLength = int.Parse(this.myReader.Value, System.Globalization.CultureInfo.CurrentUICulture);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                    }
                }

                this.myReader.MoveToElement();
            }
        }

        private void ParseElementRecord()
        {
            // Resets the record-level values; CrcCheck returns to true, so it is disabled only by
            // an explicit CrcCheck="false".
            this.myId = "";
            this.myCanEdit = false;
            this.myCrcCheck = true;
            this.myHdrInfo = false;
            this.myRecordDescription = "";

            if (this.myReader.HasAttributes) 
            {
                for (int i = 0; i < this.myReader.AttributeCount; i++) 
                {
                    try 
                    {
                        this.myReader.MoveToAttribute(i);
                    }
                    catch (System.ArgumentOutOfRangeException) 
                    {
                        throw new System.Exception();
                    }

                    switch( string.IsInterned(this.myReader.Name) ) 
                    {
                        case "Id":
                            this.myId = this.myReader.Value;
                            break;
                        case "Edit":
                            try
                            {
                                this.myCanEdit = bool.Parse(this.myReader.Value);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        // The record's Name attribute is stored as its description, which
                        // GetParseDescription returns for index -1.
                        case "Name":
                            this.myRecordDescription = this.myReader.Value;
                            break;
                        case "CrcCheck":
                            try
                            {
                                this.myCrcCheck = bool.Parse(this.myReader.Value);
                            }
                            catch
                            {
                                throw new System.Exception();
                            }
                            break;
                        case "HdrInfo":
                            // HdrInfo marks the record that HdrParseRule returns; a value that is
                            // not a boolean throws FormatException unwrapped.
                            this.myHdrInfo = bool.Parse(this.myReader.Value);
                            break;
                    }
                }

                this.myReader.MoveToElement();
            }
        }
    }
}
