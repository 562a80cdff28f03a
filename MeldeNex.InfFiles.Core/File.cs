/*
 * Base class for files read into one byte buffer and turned into Field objects by parse rules.
 * CreateField picks a reader by the rule's Format, and each reader decodes bytes at the given
 * position into shared instance fields (myObjectValue, mySubType, myDisplayType, myArrayList).
 * CreateField then builds the Field from those fields, so the reader must run first.
 * CreateBadField builds a placeholder Field marked bad instead of decoding bytes.
 */
using System;
using System.IO;
using System.Collections;
using MeldeNex.InfFiles.XmlParsing;
namespace MeldeNex.InfFiles.Core {
	public class File {
		/// <summary>
		/// Chunk size for reads, and the padding added after the file data in the buffer DatFile
		/// allocates.
		/// </summary>
		protected internal const	int					myBufferLength	 = 1024;
		protected internal			string				myFileName		 = null;					
		/// <summary>
		/// Holds the whole file content; readers index it directly, so a position plus field size
		/// past its end throws.
		/// </summary>
		protected internal			byte[]				myByteArray		 = null;					
		protected internal			FileStream			myInputStream	 = null;					
		protected internal			long				myFileLength	 = 0;		
		protected internal			string				myEventGroupsVariableInstrumentType
																		 = "";
		protected internal			string				myEventGroupsVariableEventGroupName
																		 = "";
		protected internal			DataType			mySubType		 = null;
		protected internal			DataType			myDisplayType	 = null;
		protected internal			object				myObjectValue	 = null;
		protected internal			ArrayList			myArrayList		 = new ArrayList();
		protected internal			int					myInt32Value	 = 0;
		protected internal			short				myInt16Value	 = 0;
		protected internal			string				myStringValue	 = "";
		protected internal			DataType			myDataType		 = null;
		protected internal			float				myFloatValue	 = 0;
		/// <summary>
		/// Gains one capacity for each array field read and is only added to in this class, so it
		/// grows across calls.
		/// </summary>
		protected internal			ArrayList			myDimensionCapacities 
																		 = new ArrayList();

		public virtual long FileLength {
			get { return myFileLength; }
		}
		public virtual string	FileName {
			get { return myFileName; }
		}

		protected Field CreateField(int theCurrentPosition, ParseFieldRule theParseFieldRule, int theFieldOffset) {
			Field theField	= null;
			// A fresh list per field keeps array values from earlier fields out of this one.
			// mySubType, myDisplayType and myObjectValue are not reset, so a reader that leaves
			// one unset, or a Format matching no case, passes on the value from the previous call.
			myArrayList		= new ArrayList();
			switch(theParseFieldRule.Format) {
				case "int":
					ReadIntType(theCurrentPosition,theParseFieldRule,theFieldOffset);
					break;
				case "short":
					ReadShortType(theCurrentPosition,theParseFieldRule,theFieldOffset);
					break;
				case "byte":
					ReadByteType(theCurrentPosition,theParseFieldRule,theFieldOffset);
					break;
				case "bytemap":
					ReadBytemapType(theCurrentPosition,theParseFieldRule,theFieldOffset);
					break;
				case "string":
					ReadStringType(theCurrentPosition,theParseFieldRule,theFieldOffset);
					break;
				case "float":
					ReadFloatType(theCurrentPosition,theParseFieldRule,theFieldOffset);
					break;
			}
			// The Field's main type comes from the rule, not from the reader: any dimension makes
			// it Array.
			myDataType	= ConvertStringToDataType(theParseFieldRule);
			  theField	=  new Field(theParseFieldRule.Name,myObjectValue,theParseFieldRule.Description,myDataType,
				                     theParseFieldRule.Size,theFieldOffset,theParseFieldRule.Spare,theParseFieldRule.ValueDescriptions
									,mySubType,myDisplayType,theParseFieldRule.DimensionArrayList,theParseFieldRule.HasBitMap);

			// Copies the rule's EventGroups flags onto the field one by one; a new flag on the
			// rule must be added here too.
			theField.IsEventGroupsNumberOfParameters		= theParseFieldRule.IsEventGroupsNumberOfParameters;
			theField.IsEventGroupsValueResolution			= theParseFieldRule.IsEventGroupsValueResolution;
			theField.IsEventGroupsTotalEvents				= theParseFieldRule.IsEventGroupsTotalEvents;
			theField.IsEventGroupsVariableValues			= theParseFieldRule.IsEventGroupsVariableValues;
			theField.IsEventGroupsVariableNames				= theParseFieldRule.IsEventGroupsVariableNames;
			theField.IsEventGroupsParameters				= theParseFieldRule.IsEventGroupsParameters;
			theField.IsEventGroupsRunName					= theParseFieldRule.IsEventGroupsRunName;
			theField.IsEventGroupsRunTime					= theParseFieldRule.IsEventGroupsRunTime;
			theField.IsEventGroupsElapsedTime				= theParseFieldRule.IsEventGroupsElapsedTime;
			return theField;
		}

		/// <summary>
		/// theCurrentPosition is a value parameter, so advancing it here does not move the caller's
		/// position. An array of Size 40 yields 10 ints, and in that branch myDisplayType is left
		/// as it was.
		/// </summary>
		protected void ReadIntType(int	theCurrentPosition,ParseFieldRule theParseFieldRule,int	theFieldOffset) {
			mySubType = DataType.Int32;			
			if (theParseFieldRule.Dimensions > 0) {
					myDimensionCapacities.Add(theParseFieldRule.GetDimensionCapacity(0));
					for (int i = 0; i < (theParseFieldRule.Size/4); i++) {
						myArrayList.Add(System.BitConverter.ToInt32(myByteArray,theCurrentPosition));
						theCurrentPosition += 4;
					}
					myObjectValue = myArrayList;
			}
			else {
				myInt32Value		= System.BitConverter.ToInt32(myByteArray,theCurrentPosition);
				myObjectValue		= myInt32Value;
				mySubType			= DataType.Int32;
				myDisplayType		= DataType.Int32;
			}
		}

		protected void ReadShortType(int	theCurrentPosition,ParseFieldRule theParseFieldRule,int	theFieldOffset) {
			mySubType = DataType.Int16;			
			if (theParseFieldRule.Dimensions > 0) {
				myDimensionCapacities.Add(theParseFieldRule.GetDimensionCapacity(0));
				for (int i = 0; i < (theParseFieldRule.Size/2); i++) {
					myArrayList.Add(System.BitConverter.ToInt16(myByteArray,theCurrentPosition));
					theCurrentPosition += 2;
				}
				myObjectValue = myArrayList;
			}
			else {
				myInt16Value		= System.BitConverter.ToInt16(myByteArray,theCurrentPosition);
				myObjectValue		= myInt16Value;
				mySubType			= DataType.Int16;
				myDisplayType		= DataType.Int16;

			}	
		}

		/// <summary>
		/// An array keeps each byte separately; a scalar of size 1 becomes a byte, and a longer
		/// scalar becomes an ASCII string while its subtype stays Byte, so callers must check the
		/// display type to know which.
		/// </summary>
		protected void ReadByteType(int	theCurrentPosition,ParseFieldRule theParseFieldRule,int	theFieldOffset) {
			mySubType		= DataType.Byte;
			if (theParseFieldRule.Dimensions > 0) {
				myDimensionCapacities.Add(theParseFieldRule.GetDimensionCapacity(0));
				for (int i = 0; i < theParseFieldRule.Size; i++) {
					myArrayList.Add(myByteArray[theCurrentPosition]);
					theCurrentPosition += 1;
				}
				myObjectValue	= myArrayList;
				myDisplayType	=  DataType.Byte;
			}
			else {
				byte[] theByteValueArray = new byte[theParseFieldRule.Size];
				Buffer.BlockCopy(myByteArray, theCurrentPosition, theByteValueArray, 0,theParseFieldRule.Size);
				if (theParseFieldRule.Size == 1) {
					myObjectValue = myByteArray[theCurrentPosition];
					myDisplayType =  DataType.Byte;
				}	
				else {
					myObjectValue = System.Text.Encoding.ASCII.GetString(theByteValueArray);
					myDisplayType =  DataType.String;
				}
				mySubType	= DataType.Byte;
			}
		}

		/// <summary>
		/// Copies Size raw bytes unchanged as a byte array with no per-byte decoding; myDisplayType
		/// is not set.
		/// </summary>
		protected void ReadBytemapType(int	theCurrentPosition,ParseFieldRule theParseFieldRule,int	theFieldOffset) {
			byte[] theByteValueArray = new byte[theParseFieldRule.Size];
			Buffer.BlockCopy(myByteArray, theCurrentPosition, theByteValueArray, 0,theParseFieldRule.Size);
			myObjectValue	= theByteValueArray;
			mySubType		= DataType.ByteMap;
		}

		protected void ReadStringType(int	theCurrentPosition,ParseFieldRule theParseFieldRule,int	theFieldOffset) {
			if (theParseFieldRule.Dimensions > 0) {
				myDimensionCapacities.Add(theParseFieldRule.GetDimensionCapacity(0));
				if (theParseFieldRule.GetDimensionCapacity(0) > 0) {
					// The field is split evenly among the strings: Size 40 with capacity 4 gives
					// four 10-byte strings; a capacity of 0 sets no value.
					int theStringLength = theParseFieldRule.Size/theParseFieldRule.GetDimensionCapacity(0);
					for (int i = 0; i < theParseFieldRule.GetDimensionCapacity(0); i++) {
						byte[] theByteValueArray = new byte[theStringLength];
						Buffer.BlockCopy(myByteArray, theCurrentPosition, theByteValueArray, 0,theStringLength);
						myStringValue		= System.Text.Encoding.ASCII.GetString(theByteValueArray);
						mySubType			= DataType.String;
						myArrayList.Add(myStringValue);
						theCurrentPosition	+= theStringLength;
					}
					myObjectValue		= myArrayList;
					myDisplayType		= DataType.Array;
				}
			}
			else {
				byte[] theByteValueArray = new byte[theParseFieldRule.Size];
				Buffer.BlockCopy(myByteArray, theCurrentPosition, theByteValueArray, 0,theParseFieldRule.Size);
				// ASCII decoding keeps zero bytes as characters, so padding is not trimmed.
				myStringValue			= System.Text.Encoding.ASCII.GetString(theByteValueArray);
				myObjectValue			= myStringValue;
				mySubType				= DataType.String;
				myDisplayType			= DataType.String;
			}
		}

		/// <summary>
		/// Reads 4-byte floats the same way ReadIntType reads ints; myDisplayType is not set in
		/// either branch.
		/// </summary>
		protected void ReadFloatType(int	theCurrentPosition,ParseFieldRule theParseFieldRule,int	theFieldOffset) {
			mySubType = DataType.Single;
			if (theParseFieldRule.Dimensions > 0) {
				myDimensionCapacities.Add(theParseFieldRule.GetDimensionCapacity(0));
				for (int i = 0; i < (theParseFieldRule.Size/4); i++) {
					myArrayList.Add(System.BitConverter.ToSingle(myByteArray,theCurrentPosition));
					theCurrentPosition += 4;
				}
				myObjectValue = myArrayList;
			}
			else {
				myFloatValue		= System.BitConverter.ToSingle(myByteArray,theCurrentPosition);
				myObjectValue		= myFloatValue;
			}
		}
		/// <summary>
		/// Returns null for a Format matching no case, and CreateField then passes that null into
		/// the Field.
		/// </summary>
		protected DataType ConvertStringToDataType(ParseFieldRule theParseFieldRule) {
			if (theParseFieldRule.DimensionArrayList.Count > 0)
				return DataType.Array;
			switch(theParseFieldRule.Format) {
				case "int":
					return DataType.Int;
				case "short":
					return DataType.Int16;
				case "byte":
					return DataType.Byte;		
				case "float":
					return DataType.Single;
				case "string":	
					return DataType.String;
				case "bytemap":		
					return DataType.ByteMap;
			}
			return null;
		}
		/// <summary>
		/// Builds a Field without reading bytes: value "", offset -1, subtype and display type both
		/// equal to the main type, and IsBad set with the given description. Unlike CreateField, it
		/// leaves the EventGroups flags unset.
		/// </summary>
		protected Field CreateBadField(ParseFieldRule theParseFieldRule, string theErrorDescription) {
			myDataType = ConvertStringToDataType(theParseFieldRule);
			Field theField = new Field(theParseFieldRule.Name,"",theParseFieldRule.Description,myDataType,
									theParseFieldRule.Size,-1,theParseFieldRule.Spare,theParseFieldRule.ValueDescriptions,
									myDataType,myDataType,theParseFieldRule.DimensionArrayList,theParseFieldRule.HasBitMap);
			theField.IsBad				= true;
			theField.ErrorDescription	= theErrorDescription;
			return theField;
		}
	}
}
