using System;
using System.Text;
namespace MeldeNex.InfFiles.Core {
	public sealed class DataConversion {
		private DataConversion() {
		}

		/// <summary>
		/// Turns a typed value into its byte form. Only string data is bounded by theSize; numeric
		/// types return BitConverter's own length (2, 4, 8 or 1 bytes), whatever theSize is.
		/// </summary>
		public static byte[] GetByteArray(int theSize, DataType theType,  DataType theDisplayType, object theValue, bool theSingleByteChars, int theRightShift)
		{		
			byte[] theByteArray = new byte[theSize];	
			// Byte fields shown as strings are written with the string path, matching how
			// ReadByteType decodes multi-byte byte fields as ASCII text.
			if (theType.IsA(DT.String) || (theType.IsA(DT.Byte) && theDisplayType.IsA(DT.String)))	{
				System.Text.StringBuilder stringBuilder = new StringBuilder(theValue.ToString());
				byte[] theCharBytes = new byte[2];
				int index = 0;
				// index runs ahead of i by one extra step for each character written as two bytes,
				// so two-byte output fills theSize bytes with only about theSize/2 characters; a
				// character whose two bytes no longer fit is left out.
				for (int i = 0; i < theSize;	++i, ++index) {
					if	(i < stringBuilder.Length && (theSingleByteChars || index + 1 < theSize)) {
						theCharBytes = BitConverter.GetBytes(stringBuilder[i]);
						if	(theSingleByteChars) {
							theByteArray[index] = theCharBytes[0];
						}
						else {
							theByteArray[index] = theCharBytes[0];
							// Low byte first, as BitConverter gives it on little-endian machines;
							// the 'A' character becomes 0x41, 0x00.
							theByteArray[++index] = theCharBytes[1];	
						}
					}
					else {
						if (index < theByteArray.Length - 1)
							theByteArray[index] = 0;
					}
				}
			}
			else if (theType.IsA(DT.Int16)) {
				// A boxed byte, short or int is widened, shifted, then narrowed; a value outside
				// -32768..32767 becomes 0 rather than wrapping.
				if (theValue is int || theValue is short || theValue is byte) {
					int theInt16Value = Convert.ToInt32(theValue, System.Globalization.CultureInfo.CurrentCulture);
					if (theRightShift > 0)
						theInt16Value  >>= theRightShift;
					short theShortValue = 0;
					try {
						theShortValue = short.Parse(theInt16Value.ToString(System.Globalization.CultureInfo.CurrentCulture),System.Globalization.CultureInfo.CurrentCulture);
					}
					catch ( System.ArgumentNullException ) {
						theShortValue = 0 ;
					}
					catch ( System.OverflowException ) {
						theShortValue = 0 ;
					}

					theByteArray = BitConverter.GetBytes(theShortValue);
				}
				else {
					// Any other boxed type throws InvalidCastException here.
					short theShortValue = (short) theValue;
					theByteArray = BitConverter.GetBytes(theShortValue);
				}
			}
			else if (theType.IsA(DT.Int32)) {
				// A boxed byte, short or int is widened before the shift.
				int theInt32Value = Convert.ToInt32(theValue, System.Globalization.CultureInfo.CurrentCulture);
				if (theRightShift > 0)
					theInt32Value  >>= theRightShift;
				theByteArray = BitConverter.GetBytes(theInt32Value);

			}
			else if (theType.IsA(DT.Single)) {
				float theFloatValue = (float) theValue;
				theByteArray = BitConverter.GetBytes(theFloatValue);

			}
			else if (theType.IsA(DT.Double)) {
				double theDoubleValue = (double) theValue;
				theByteArray = BitConverter.GetBytes(theDoubleValue);
			}
			else if (theType.IsA(DT.Boolean)) {
				bool theBooleanValue = (bool) theValue;
				theByteArray = BitConverter.GetBytes(theBooleanValue);
			}
			else if (theType.IsA(DT.Byte) && theDisplayType.IsA(DT.Byte))	{
				byte theByteValue = (byte) theValue;
				theByteArray[0] = theByteValue;
			}
			return theByteArray;
		}
	}
}
