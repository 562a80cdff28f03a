/*
 * Loads a binary file into one in-memory byte buffer and splits it into records. Each record
 * begins with a CRC, length and number header. Each record's fields are decoded with parse rules
 * looked up by record number. The constructor reads the whole file and then calls CreateRecords,
 * which walks the buffer with InfHeader, applies each fitting revision through CreateFields, and
 * collects event-group values that become EventGroup objects. Records with unknown numbers or bad
 * CRCs are kept and flagged, and a negative number yields a temporary record. WriteField patches a
 * value and the record CRC in the same buffer before writing it out, so edits accumulate across
 * calls, while Copy copies the file on disk.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Globalization;

using MeldeNex.InfFiles.XmlParsing;

namespace MeldeNex.InfFiles.Core {
    public class InfFile : File {
        /// <summary>
        /// Byte count of the ASCII block at the start of a temporary instrument record's payload.
        /// </summary>
        private const int mySpecificationDefinitionLength = 16;
        private const int myHeaderWithoutCRCLength = 6;
        private const string myUnknownRecordInstrumentDataFieldName = "Instrument_data";
        private const string myUnknownRecordDescription = "Temporary Data";
        private const string myUnknownRecordSpecificationDefinitionDescription = "RecordFieldDescriptions\\RecordTempSpecificaton_definitionDescription.htm";
        private const string myUnknownRecordInstrumentDataDescription = "RecordFieldDescriptions\\RecordTempInstrument_dataDescription.htm";
        private const string RecordShorterThanEarliestRevisionDescription = "Record information was shorter than earliest revision.";
        private const string NullFieldDescription = "Field was null";

        /// <summary>
        /// Records in the order they appear in the buffer; the indexers, WriteField and
        /// GetFieldOffset address them by this position.
        /// </summary>
        private ArrayList myRecords = new ArrayList();
        /// <summary>
        /// EventGroup objects in file order, one for each record that supplied all of the
        /// event-group values.
        /// </summary>
        private ArrayList myEventGroups = new ArrayList();

        public int RecordCount {
            get {
                return myRecords.Count;
            }
        }

        /// <summary>
        /// Positional lookup; an index outside 0..RecordCount-1 throws InfRecordNotFoundException
        /// instead of returning null.
        /// </summary>
        public Record this[int theIndex] {
            get {
                if (theIndex >= 0 && theIndex < myRecords.Count)
                    return (myRecords[theIndex] as Record);
                throw new InfRecordNotFoundException(theIndex);
            }
        }

        /// <summary>
        /// Linear search for the first record whose number, formatted with the current culture,
        /// equals theId; for example "12" matches record number 12. No match throws with the id.
        /// </summary>
        public Record this[string theId] {
            get {
                for (int loop = 0; loop < myRecords.Count; loop++) {
                    if ((myRecords[loop] as Record).Header.RecordNumber.ToString(CultureInfo.CurrentCulture).Equals(theId))
                        return (myRecords[loop] as Record);
                }
                throw new InfRecordNotFoundException(theId);
            }
        }

        public ArrayList EventGroups {
            get {
                return myEventGroups;
            }
        }

        public InfFile(string theFileName, ParseRecordRules theParseRules, long theDatFileSize) {
            myFileName = theFileName;

            try {
                myInputStream = new FileStream(theFileName, FileMode.Open, FileAccess.Read);
            }
            catch (FileNotFoundException) {
                throw new FileNotFoundException();
            }
            BinaryReader binaryread = new BinaryReader(myInputStream);

            myFileLength = myInputStream.Length;
            // The buffer has myBufferLength bytes of slack past the file data. Every Read asks for
            // a full chunk at ptr, and ptr never exceeds the file length, so each request fits.
            // The slack stays zero, which lets CreateRecords end on an all-zero header.
            myByteArray = new byte[myInputStream.Length + myBufferLength];

            int length;
            int ptr = 0;
            try {
                // Read returns 0 only at end of stream, so ptr ends at the number of bytes read.
                while ((length = binaryread.Read(myByteArray, ptr, myBufferLength)) > 0) {
                    ptr = ptr + length;
                }
            }
            catch (ArgumentException) {
                throw new ArgumentException();
            }
            finally {
                myInputStream.Close();
                binaryread.Close();
            }

            // Parsing needs the complete buffer, so it runs only after the read loop and the
            // closes.
            CreateRecords(theParseRules, theDatFileSize);
        }

        /// <summary>
        /// Copies the file as it is on disk, not the edited buffer, to theOutFileName in chunks;
        /// FileMode.Create overwrites an existing output. It reopens myInputStream by name, so it
        /// works after the constructor closed it.
        /// </summary>
        public bool Copy(string theOutFileName) {
            FileStream outfilestream = null;

            myInputStream = new FileStream(myFileName, FileMode.Open, FileAccess.Read);
            BinaryReader binread = null;
            try {
                binread = new BinaryReader(myInputStream);
            }
            catch (Exception) {
                throw new Exception();
            }

            try {
                outfilestream = new FileStream(theOutFileName, FileMode.Create, FileAccess.Write);
            }
            catch (FileNotFoundException) {
                throw new FileNotFoundException();
            }
            finally {
                // If opening the output failed, the reader is closed here because the copy loop
                // and its finally are never reached.
                if (outfilestream == null)
                    binread.Close();
            }

            BinaryWriter binarywrite = new BinaryWriter(outfilestream);

            byte[] buffer = new byte[myBufferLength];
            int length;
            try {
                while ((length = binread.Read(buffer, 0, myBufferLength)) > 0) {
                    binarywrite.Write(buffer, 0, length);
                }
            }
            finally {
                myInputStream.Close();
                binread.Close();
                binarywrite.Close();
            }
            return true;
        }

        /// <summary>
        /// Encodes theNewValue into the field's bytes in myByteArray, recomputes and stores the
        /// record's CRC, then writes the buffer up to myFileLength to theOutFileName. The buffer
        /// keeps the change, so later calls include earlier edits. Out-of-range indexes throw from
        /// ArrayList or the Record indexer; false comes back for null entries or when writing
        /// throws IOException or ObjectDisposedException.
        /// </summary>
        public bool WriteField(string theOutFileName, int theRecordIndex, int theFieldIndex, int theVectorIndex, object theNewValue) {
            Record rec = (myRecords[theRecordIndex] as Record);
            if (rec == null) {
                return false;
            }
            Field field = rec[theFieldIndex];
            if (field == null) {
                return false;
            }
            int fieldsize = 0;
            byte[] data = null;

            int dataptr = 0;
            int fieldoffset = 0;
            if (field.DataType.IsA(DT.Array)) {
                DataType sub = field.SubType;
                fieldsize = field.SubType.Size;
                data = DataConversion.GetByteArray(fieldsize, sub, sub, theNewValue, true, 0);
                // Only one array element is written, at theVectorIndex times the element size past
                // the field start; an Int16 array at field offset 10 with index 3 lands at
                // StartingPoint + 16.
                dataptr = rec.StartingPoint + rec[theFieldIndex].Offset + (theVectorIndex * sub.Size); 
                for (int idx = 0; idx < data.Length; idx++) {
                    myByteArray[dataptr] = data[idx];
                    dataptr++;
                }
            }
            else {
                fieldsize = field.Size;
                data = DataConversion.GetByteArray(fieldsize, field.DataType, field.DisplayType, theNewValue, true, 0);
                // A scalar field is overwritten at StartingPoint plus the field's offset within
                // the record.
                fieldoffset = rec.StartingPoint + rec[theFieldIndex].Offset;
                for (int idx = 0; idx < data.Length; idx++) {
                    myByteArray[fieldoffset] = data[idx];
                    fieldoffset++;
                }
            }

            // Update CRC
            short crc = (short)(RecalculateCRC(rec));
            // The CRC is computed over the bytes as edited and stored in the record's first two
            // bytes, where InfHeader reads it back.
            byte[] crcbytes = DataConversion.GetByteArray(2, DataType.Int16, DataType.Int16, crc, true, 0);
            int crcoffset = rec.StartingPoint;
            for (int idx = 0; idx < 2; idx++) {
                myByteArray[crcoffset] = crcbytes[idx];
                crcoffset++;
            }

            // FileMode.Create overwrites an existing output file.
            FileStream outfilestream = new FileStream(theOutFileName, FileMode.Create, FileAccess.Write);
            BinaryWriter binarywrite = new BinaryWriter(outfilestream);

            int offset = 0;
            long bytesLeft = myFileLength;
            try {
                // Writes full myBufferLength chunks and then the shorter tail; a file 2.5 chunks
                // long gives two full writes and a half one. The zero slack past myFileLength is
                // never written.
                while (offset < myFileLength) {
                    if (bytesLeft < myBufferLength) {
                        binarywrite.Write(myByteArray, offset, (int)bytesLeft);
                        break;
                    }
                    binarywrite.Write(myByteArray, offset, myBufferLength);
                    offset = offset + myBufferLength;
                    bytesLeft = bytesLeft - myBufferLength;
                }
            }
            catch (System.IO.IOException) {
                return false;
            }
            catch (System.ObjectDisposedException) {
                return false;
            }
            finally {
                binarywrite.Close();
            }

            return true;
        }

        /// <summary>
        /// Absolute position in myByteArray of a field or array element, computed as in WriteField;
        /// -1 if the record or field entry is null.
        /// </summary>
        public int GetFieldOffset(int theRecordIndex, int theFieldIndex, int theVectorIndex) {
            Record rec = (myRecords[theRecordIndex] as Record);
            if (rec == null) {
                return -1;
            }
            Field field = rec[theFieldIndex];
            if (field == null) {
                return -1;
            }
            int dataptr = 0;
            if (field.DataType.IsA(DT.Array)) {
                DataType sub = field.SubType;
                dataptr = rec.StartingPoint + rec[theFieldIndex].Offset + (theVectorIndex * sub.Size); ;
            }
            else {
                dataptr = rec.StartingPoint + rec[theFieldIndex].Offset;
            }
            return dataptr;
        }

        /// <summary>
        /// Returns the next record at or after theStartingIndex whose number text equals theId and
        /// leaves the index one past it, so repeated calls step through all matches. With no
        /// further match it returns null and the index ends at RecordCount or beyond.
        /// </summary>
        public Record GetNextRecord(string theId, ref int theStartingIndex) {
            Record rec = null;
            while (theStartingIndex < myRecords.Count) {
                if ((myRecords[theStartingIndex] as Record).Header.RecordNumber.ToString(CultureInfo.CurrentCulture).Equals(theId)) {
                    rec = (myRecords[theStartingIndex] as Record);
                    theStartingIndex ++;
                    break;
                }
                theStartingIndex ++;
            }
            return rec;
        }

        /// <summary>
        /// Reads theDefinedRecordArrayStructuresUsed consecutive elements of the named type from
        /// theCurrentPosition. The position is a copy, so the caller advances by the field's Size,
        /// element size times count; 5 shorts give 10. The type name must be one of the four cases,
        /// since subType is used after the switch.
        /// </summary>
        private Field CreateDefinedArrayField(int theCurrentPosition, string theDefinedRecordArrayElementType, int theDefinedRecordArrayStructuresUsed, int theFieldOffset, ParseFieldRule theParseFieldRule) {
            ArrayList vals = new ArrayList();
            DataType subType = null;
            object value = null;
            switch (theDefinedRecordArrayElementType) {
                case "int":
                    subType = DataType.Int32;
                    for (int loop = 0; loop < theDefinedRecordArrayStructuresUsed; loop++) {
                        vals.Add(BitConverter.ToInt32(myByteArray, theCurrentPosition));
                        theCurrentPosition = theCurrentPosition + 4;
                    }
                    value = vals;
                    break;
                case "short":
                    subType = DataType.Int16;
                    for (int loop = 0; loop < theDefinedRecordArrayStructuresUsed; loop++) {
                        vals.Add(BitConverter.ToInt16(myByteArray, theCurrentPosition));
                        theCurrentPosition = theCurrentPosition + 2;
                    }
                    value = vals;
                    break;
                case "byte":
                    subType = DataType.Byte;
                    for (int loop = 0; loop < theDefinedRecordArrayStructuresUsed; loop++) {
                        vals.Add(myByteArray[theCurrentPosition]);
                        theCurrentPosition = theCurrentPosition + 1;
                    }
                    value = vals;
                    break;
                case "single":
                    subType = DataType.Single;
                    for (int loop = 0; loop < theDefinedRecordArrayStructuresUsed; loop++) {
                        vals.Add(BitConverter.ToSingle(myByteArray, theCurrentPosition));
                        theCurrentPosition = theCurrentPosition + 4;
                    }
                    value = vals;
                    break;
            }
            int size = subType.Size * theDefinedRecordArrayStructuresUsed;
            ArrayList vectorDim = new ArrayList();
            vectorDim.Add(1);
            Field field = new Field(theParseFieldRule.Name, value, theParseFieldRule.Description, subType, size, theFieldOffset, theParseFieldRule.Spare, theParseFieldRule.ValueDescriptions, subType, subType, vectorDim, theParseFieldRule.HasBitMap);

            field.IsEventGroupsNumberOfParameters = theParseFieldRule.IsEventGroupsNumberOfParameters;
            field.IsEventGroupsValueResolution = theParseFieldRule.IsEventGroupsValueResolution;
            field.IsEventGroupsVariableValues = theParseFieldRule.IsEventGroupsVariableValues;
            field.IsEventGroupsTotalEvents = theParseFieldRule.IsEventGroupsTotalEvents;

            return field;
        }

        /// <summary>
        /// Same slice InfHeader checks: RecordLength bytes starting two bytes into the record, that
        /// is everything after the stored CRC field.
        /// </summary>
        private int RecalculateCRC(Record theRecord) {
            // Calc CRC
            InfHeader header = theRecord.Header;
            byte[] data = new byte[header.RecordLength];
            int ctr = 0;
            int position = theRecord.StartingPoint;
            while (ctr < header.RecordLength) {
                data[ctr] = myByteArray[position + 2];
                ctr++;
                position++;
            }
            return header.ComputeCRC(data);
        }
        
        /// <summary>
        /// Builds a placeholder record for a header with a negative number: 16 ASCII bytes as a
        /// string field, then the remaining payload as a byte array field. Returns the position
        /// past the record, or -1 when the 16 bytes overrun the buffer or no payload remains,
        /// adding nothing then. For RecordLength 30 the payload has 8 bytes and the next record
        /// starts at StartingPoint + 32.
        /// </summary>
        private int CreateTemporaryInstrumentRecord(int theCurrentPosition, InfHeader theInfHeader) {
            // Create a record
            // Build header
            Record rec = new Record(theCurrentPosition, theInfHeader);
            rec.Description = myUnknownRecordDescription;
            theCurrentPosition += InfHeader.Length;
            if (theCurrentPosition + mySpecificationDefinitionLength > myByteArray.Length) {
                return -1;
            }

            // The specification definition is read in as a string in order to display ASCII characters
            byte[] theSpecificationDefinition = new byte[mySpecificationDefinitionLength];
            System.Buffer.BlockCopy(myByteArray, theCurrentPosition, theSpecificationDefinition, 0, mySpecificationDefinitionLength);
            string asciiString = System.Text.Encoding.ASCII.GetString(theSpecificationDefinition);

            Field field = new Field(myUnknownRecordInstrumentDataFieldName, asciiString, myUnknownRecordSpecificationDefinitionDescription, DataType.String, mySpecificationDefinitionLength, theCurrentPosition - rec.StartingPoint, false, new Hashtable(), DataType.String, DataType.String, new ArrayList(), false);
            theCurrentPosition += mySpecificationDefinitionLength;

            // Next, read the rest
            // Subtract 22: 6 for InfHeader, 16 for specification definition
            ArrayList theInstrumentData = new ArrayList();
            // Fields start InfHeader.Length bytes in and the record spans RecordLength + 2 bytes,
            // so what follows the ASCII block is RecordLength + 2 - 8 - 16, equal to this
            // expression.
            int theLenNotRead = theInfHeader.RecordLength - myHeaderWithoutCRCLength - mySpecificationDefinitionLength;
            if (theLenNotRead > 0) {
                // Read the stream for the length unread, starting at the right position
                for (int theTempCurrentPosition = theCurrentPosition; theTempCurrentPosition < theCurrentPosition + theLenNotRead; theTempCurrentPosition++) {
                   // InfHeader already rejected a record that runs past the buffer, so these reads
                   // stay in bounds.
                   theInstrumentData.Add(myByteArray[theTempCurrentPosition]);
                }
                ArrayList vectorDim = new ArrayList();
                vectorDim.Add(1);
                Field instrumentDataField = new Field(myUnknownRecordInstrumentDataFieldName, theInstrumentData, myUnknownRecordInstrumentDataDescription, DataType.Array, theLenNotRead, theCurrentPosition - rec.StartingPoint, false, new Hashtable(), DataType.Byte, DataType.Byte, vectorDim, false);
                // Both fields are added, and the record kept, only when payload bytes exist.
                rec.AddField(field);
                rec.AddField(instrumentDataField);
                theCurrentPosition += theLenNotRead;
                myRecords.Add(rec);
            }
            else {
                theCurrentPosition = -1;
            }
            return theCurrentPosition;
        }

        /// <summary>
        /// Walks myByteArray from offset 0, building one Record per header until EOFException or a
        /// record that would not fit. Each header is first built with all checks. The catch blocks
        /// rebuild it with checks off, which cannot fail again because the end-of-data tests run
        /// before the checks. Every return path gives true.
        /// </summary>
        private bool CreateRecords(ParseRecordRules theParseRules, long theDatFileSize) {
            int theDatNumberOfParameters = 0;
            int theDatTotalEvents = 0;
            int theDatValueResolution = 0;
            ArrayList theDatParameters = new ArrayList();
            InfHeader myInfHeader = null;
            Record myRecord = null;
            ArrayList theDatEventGroupVariableNames = new ArrayList();
            ArrayList theDatEventGroupVariableValues = new ArrayList();
            HashMap theDatEventGroupHashMap = new HashMap();
            // Run time, run name and elapsed time are never cleared per record, so values from an
            // earlier record carry into later event groups.
            string theDatRunTime = "";
            string theDatRunName = "";
            float theDatElapsedTime = 0;
            int currentPosition = 0;
            // Stops once fewer than InfHeader.Length bytes remain. A header read in the zero slack
            // past the file data has length 0 and number 0, which ends parsing through
            // EOFException.
            while (currentPosition <= myByteArray.Length - InfHeader.Length) {
                bool crc = true;

                try {
                    myInfHeader = new InfHeader(myByteArray, currentPosition, theParseRules, true);
                }
                catch (CRCFailedException) {
                    // On a CRC mismatch the record is still parsed fully and only flagged.
                    myInfHeader = new InfHeader(myByteArray, currentPosition, theParseRules, false);
                    crc = false;
                }
                catch (MeldeNex.InfFiles.Core.EOFException) {
                    return true;
                }
                catch (NegativeRecordNumberException ) {
                    myInfHeader = new InfHeader(myByteArray, currentPosition, theParseRules, false);
                    // A negative number yields a temporary record, and a result of -1 ends all
                    // parsing.
                    currentPosition = CreateTemporaryInstrumentRecord(currentPosition, myInfHeader);
                    if (currentPosition == -1)
                        return true;
                    continue;
                }
                catch (UnknownRecordNumberException e) {
                    // Unknown number: the record is kept as undefined with no fields, and parsing
                    // skips RecordLength + 2 bytes, the CRC field plus the stated length. If that
                    // span would pass the buffer end, parsing stops.
                    if (e.RecordLength + currentPosition > myByteArray.Length)
                        return true;
                    myInfHeader = new InfHeader(myByteArray, currentPosition, theParseRules, false);
                    myRecord = new Record(currentPosition, myInfHeader);
                    myRecord.UndefinedStatus = true;
                    myRecords.Add(myRecord);
                    currentPosition = currentPosition + e.RecordLength + 2;
                    continue;
                }

                // Keep track of this record's curent position
                int startingCurrentPosition = currentPosition;
            
                myRecord = new Record(currentPosition, myInfHeader);
                myRecord.CRCStatus = crc;
                if (!crc)
                    myRecord.ErrorDescription = "Bad CRC";

                // Accumulators are reset per record, so an EventGroup is built only from values
                // found in one record.
                theDatNumberOfParameters = 0;
                theDatTotalEvents = 0;
                theDatValueResolution = 0;
                theDatParameters.Clear();
                theDatEventGroupVariableNames.Clear();
                theDatEventGroupVariableValues.Clear();
                theDatEventGroupHashMap.Clear();

                // Field data begins InfHeader.Length bytes after the record start.
                currentPosition = currentPosition + InfHeader.Length;

                // A rule exists here on every path, because InfHeader rejects unknown numbers
                // before its CRC test.
                ParseRecordRule rr = theParseRules[myInfHeader.RecordNumber.ToString(CultureInfo.CurrentCulture)];
                myRecord.Description = rr.Description;

                // Check to see if this is a wrong legacy record that is padded to the left
                bool recordLongerThanLatestRevision = false;
                int currentPositionStart = currentPosition;
                // The last revision is taken as the latest, and records whose rule has
                // record-defined fields are never flagged as too long.
                RecordRevision latestRevision = rr.Revisions[rr.Revisions.Count - 1] as RecordRevision;
                if (!rr.HasRecordDefinedFields() && myInfHeader.RecordLength > latestRevision.Length) {
                    recordLongerThanLatestRevision = true;
                }

                // Every revision whose Length fits RecordLength is applied in order, each
                // CreateFields call continuing where the previous one stopped, so a later
                // revision's fields follow the earlier ones. If the first revision is already
                // longer, it alone is parsed and the first overrunning field becomes a bad field.
                for (int loop = 0; loop < rr.Revisions.Count; loop++) {
                    RecordRevision rev = rr.Revisions[loop] as RecordRevision;
                    if (loop == 0 && rev.Length > myInfHeader.RecordLength) {
                        // Special case where the file was created on a legacy instrument
            // When creating legacy file, Instrument appended null fields at end of record
                        // E.g. Nile created Cube records - presented as XP1000s' E0 records
                        CreateFields(myInfHeader.RecordLength, rev, ref currentPosition, ref theDatNumberOfParameters, ref theDatTotalEvents, ref theDatValueResolution, theDatParameters, theDatEventGroupVariableNames, theDatEventGroupVariableValues, ref theDatEventGroupHashMap, myRecord, ref theDatRunTime, ref theDatRunName, ref theDatElapsedTime);
                        break;
                    }
                    if (rev.Length <= myInfHeader.RecordLength) {
                        CreateFields(myInfHeader.RecordLength, rev, ref currentPosition, ref theDatNumberOfParameters, ref theDatTotalEvents, ref theDatValueResolution, theDatParameters, theDatEventGroupVariableNames, theDatEventGroupVariableValues, ref theDatEventGroupHashMap, myRecord, ref theDatRunTime, ref theDatRunName, ref theDatElapsedTime);
                    }
                }

                // Handle wrong legacy padded to left record
                if (recordLongerThanLatestRevision)
                    currentPosition = currentPositionStart + myInfHeader.RecordLength - InfHeader.LengthWithoutCRCField;

                // To handle the above Cube record creation, where there were bytes not read due to legacy files appending null data "padding" fields
                // Set our currentPosition to the stated record length in the InfHeader, plus the 2 bytes for the CRC
                // and basically skip bytes and continue on
                if (currentPosition < startingCurrentPosition + myRecord.Header.RecordLength + 2)
                    currentPosition = startingCurrentPosition + myRecord.Header.RecordLength + 2;
                myRecords.Add(myRecord);
                // An EventGroup is built only when all six values were found non-zero or non-empty
                // in this record; theDatFileSize is passed through unchanged.
                if (theDatNumberOfParameters != 0 && theDatTotalEvents != 0 && theDatValueResolution != 0 && theDatParameters.Count != 0 && theDatEventGroupVariableNames.Count != 0 && theDatEventGroupVariableValues.Count != 0) {
                    EventGroup myEventGroup = new EventGroup(theDatNumberOfParameters, theDatValueResolution, theDatTotalEvents, theDatParameters, theDatEventGroupVariableNames, theDatEventGroupVariableValues, theDatEventGroupHashMap, theDatRunTime, theDatRunName, theDatElapsedTime, theDatFileSize);
                    myEventGroups.Add(myEventGroup);
                }
            }
            return true;
        }

        /// <summary>
        /// Parses one revision's fields in order from theCurrentPosition, advancing by each field's
        /// Size and storing its offset from the record start. The element type and count for a
        /// record-defined array must come from earlier fields in this same call, since those locals
        /// start empty here. Event-group numbers and lists go back through the ref and list
        /// parameters.
        /// </summary>
        private void CreateFields(int theRecordLength, RecordRevision theRecordRevision, ref int theCurrentPosition, ref int theDatNumberOfParameters, ref int theDatTotalEvents, ref int theDatValueResolution, ArrayList theDatParameters, ArrayList theDatEventGroupVariableNames, ArrayList theDatEventGroupVariableValues, ref HashMap theDatEventGroupHashMap, Record theRecord, ref string theDatEventGroupsRunTime, ref string theDatEventGroupsRunName, ref float theDatEventGroupsElapsedTime) {
            string definedRecordArrayElementType = ""; //RecordArrayElementType is populated in either a RecordDefinedArrayElementType element or in a DataType element
            int definedRecordArrayStructuresUsed = 0;
            Field field = null;
            // currentLength counts the bytes already consumed after the header: 0 for the first
            // revision, the earlier revisions' field bytes for later ones.
            int fieldOffset = theCurrentPosition - theRecord.StartingPoint;
            int currentLength = fieldOffset - InfHeader.Length;

            //used for record X3
            int originalCurrentPosition = theRecord.StartingPoint + InfHeader.Length;

            for (int loop = 0; loop < theRecordRevision.ParseFieldRules.Count; loop++) {
                ParseFieldRule prField = (ParseFieldRule)theRecordRevision.ParseFieldRules[loop];
                // Since currentLength is fieldOffset - 8, this tests fieldOffset + Size >
                // RecordLength + 2. For RecordLength 20, a 14-byte field at offset 8 ends at 22
                // and fits; a 15-byte one does not.
                if (currentLength + prField.Size + InfHeader.LengthWithoutCRCField > theRecordLength) {
                    // Instead of crashing here due to reading more bytes than in our stream, create a field which signifies this issue
                    field = CreateBadField(prField, RecordShorterThanEarliestRevisionDescription);
                    theRecord.AddField(field);
                    // Jumps to StartingPoint + RecordLength + 2, the record end, and skips the
                    // revision's remaining fields.
                    theCurrentPosition = originalCurrentPosition + theRecordLength - InfHeader.LengthWithoutCRCField;
                    return;
                }

                // Create new field
                if (prField.IsRecordDefinedArray) {
                    // Uses the element type and count picked up from earlier fields of this
                    // revision.
                    field = CreateDefinedArrayField(theCurrentPosition, definedRecordArrayElementType, definedRecordArrayStructuresUsed, fieldOffset, prField);
                }
                else {
                    field = CreateField(theCurrentPosition, prField, fieldOffset);
                }
                if (field == null) {
                    field = CreateBadField(prField, NullFieldDescription);
                }
                else {
                    // ------ for event groups ------
                    if (prField.IsRecordDefinedArrayElementType) {
                        // The field's value text keys its value-description map; the PossibleValue
                        // found names the element type that CreateDefinedArrayField matches
                        // against int, short, byte and single.
                        string currentElement = field.Value.ToString();
                        PossibleValue pv = (PossibleValue)(field.ValueDescriptionMap[currentElement]);
                        definedRecordArrayElementType = pv.Type;
                    }

                    // Init values from event group fields
                    if (prField.IsRecordDefinedArrayStructuresUsed) {
                        // Numbers are recovered from the field value's text, parsed with the
                        // current culture.
                        definedRecordArrayStructuresUsed = int.Parse(field.Value.ToString(), CultureInfo.CurrentCulture);
                    }
                    if (prField.IsEventGroupsNumberOfParameters) {
                        theDatNumberOfParameters = int.Parse(field.Value.ToString(), CultureInfo.CurrentCulture);
                    }
                    if (prField.IsEventGroupsTotalEvents) {
                        theDatTotalEvents = int.Parse(field.Value.ToString(), CultureInfo.CurrentCulture);
                    }
                    if (prField.IsEventGroupsValueResolution) {
                        theDatValueResolution = int.Parse(field.Value.ToString(), CultureInfo.CurrentCulture);
                    }
                    // List values are appended, so the lists hold what this record supplied after
                    // CreateRecords cleared them.
                    if (prField.IsEventGroupsVariableNames) {
                        foreach (object o in (ArrayList)field.Value) {
                            theDatEventGroupVariableNames.Add(o);
                        }
                    }
                    if (prField.IsEventGroupsVariableValues) {
                        foreach (object o in (ArrayList)field.Value) {
                            theDatEventGroupVariableValues.Add(o);
                        }
                        // The variable is replaced by a new HashMap built from the rule's map,
                        // which is why it is passed by ref.
                        theDatEventGroupHashMap = new HashMap(prField.HashMap); ;
                    }
                    if (prField.IsEventGroupsParameters) {
                        foreach (object o in (ArrayList)field.Value) {
                            theDatParameters.Add(o);
                        }
                    }
                    if (prField.IsEventGroupsRunTime) {
                        theDatEventGroupsRunTime = field.Value.ToString();
                    }
                    if (prField.IsEventGroupsRunName) {
                        theDatEventGroupsRunName = field.Value.ToString();
                    }
                    if (prField.IsEventGroupsElapsedTime) {
                        theDatEventGroupsElapsedTime = float.Parse(field.Value.ToString(), CultureInfo.CurrentCulture);
                    }

                    // Update signed value
                    if (prField.IsSigned) {
                        field.IsSigned = true;
                    }

                    theRecord.AddField(field);
                    // Offset, position and consumed length advance together, keeping fieldOffset
                    // equal to theCurrentPosition - StartingPoint.
                    fieldOffset = fieldOffset + field.Size;
                    theCurrentPosition = theCurrentPosition + field.Size;
                    currentLength = currentLength + field.Size;
                }
            }
        }
    }
}
