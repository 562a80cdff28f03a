/*
 * Decodes and checks the header that starts each record: a 16-bit CRC, record length and record
 * number read with BitConverter. The constructor signals end of data, negative or unknown numbers
 * and CRC mismatches with exceptions. InfFile catches these and rebuilds the header with checks
 * off, and it reuses ComputeCRC after edits.
 */
using System;
using MeldeNex.InfFiles.XmlParsing;
using System.Globalization;

namespace MeldeNex.InfFiles.Core {
    public class InfHeader {
        /// <summary>
        /// Field data starts this many bytes into a record; RecordLength counts everything after
        /// the 2-byte CRC, so a record occupies RecordLength + 2 bytes.
        /// </summary>
        public const int Length = 8;
        public const int LengthWithoutCRCField = 6;

        private int myRecordLength;
        private int myRecordNumber;

        public int RecordLength {
            get {
                return myRecordLength;
            }
        }

        public int RecordNumber {
            get {
                return myRecordNumber;
            }
        }

        public InfHeader(byte[] theData, int thePosition, ParseRecordRules theParseRecordRules, bool theCheckValues) {
            short actualCRC = BitConverter.ToInt16(theData, thePosition);
            myRecordLength = BitConverter.ToInt16(theData, thePosition + 2);
            myRecordNumber = BitConverter.ToInt16(theData, thePosition + 4);
            // An all-zero length and number, as found in the zero slack after the file data, marks
            // the end.
            if (myRecordLength == 0 && myRecordNumber == 0) {            
                throw new EOFException();
            }
            // These tests run before the optional checks, so a rebuild with theCheckValues false
            // never fails on them after a checked build passed them.
            if (myRecordLength < 0 || thePosition + 2 + myRecordLength > theData.Length) {
                throw new EOFException();
            }

            if (theCheckValues) {
                if (myRecordNumber < 0) {
            //Instrument software allows negative record numbers, however, a negative record number tells
                    //Instrument that this is where the init datum ends
                    throw new NegativeRecordNumberException();
                }
                // Unknown numbers are reported before the CRC test, so every header reaching that
                // test has a rule.
                if (theParseRecordRules[myRecordNumber.ToString(CultureInfo.CurrentCulture)] == null) {
                    throw new UnknownRecordNumberException(myRecordNumber, myRecordLength);
                }

                if (theParseRecordRules[myRecordNumber.ToString(CultureInfo.CurrentCulture)].CRCCheck) {
                    // Calc CRC
                    byte[] data = new byte[myRecordLength];
                    int ctr = 0;
                    int position = thePosition;
                    // The CRC covers RecordLength bytes starting right after the stored CRC field.
                    while (ctr < myRecordLength) {
                        data[ctr] = theData[position + 2];
                        ctr++;
                        position++;
                    }
                    short calculatedCRC = (short)(ComputeCRC(data));
                    if (actualCRC != calculatedCRC) {
                        throw new CRCFailedException(actualCRC, calculatedCRC);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-wise 16-bit CRC kept as two 8-bit halves, both starting at 255 and masked to 8 bits
        /// each step, with the result inverted at the end. The result lies in 0..65535; callers
        /// cast it to short so it compares with the signed value read from the file.
        /// </summary>
        public int ComputeCRC(byte[] theData) {
            int cl = 255;
            int ch = 255;
            for (int index = 0; index < theData.Length; index++) {
                int a = theData[index] ^ ch;
                a ^= a >> 4;
                ch = cl ^ (a >> 3) ^ ((a << 4) & 255);
                cl = a ^ ((a << 5) & 255);
            }
        
            int crc = ((ch << 8) | cl) ^ 65535;
        
            if (crc < 0) {
                crc += 65536;
            }

            return crc;
        }
    }
}
