using System;
using MeldeNex.InfFiles.XmlParsing;

namespace MeldeNex.InfFiles.Core {
	
	/// <summary>
	/// An abstract base class for all DataTypes.
	/// </summary>
	public abstract class DataType {
		/// <summary>
		/// Shared singletons; IsA compares only the DT tag, so Int and Int32 count as the same
		/// type.
		/// </summary>
		public  static     DataTypeString		String		= new DataTypeString();
		public  static     DataTypeByte			Byte		= new DataTypeByte();
		/// <summary>
		/// Int and Int32 are two separate instances with the same tag, so compare with IsA rather
		/// than by reference.
		/// </summary>
		public  static     DataTypeInt32		Int			= new DataTypeInt32();
		public  static     DataTypeInt32		Int32		= new DataTypeInt32();
		public  static     DataTypeInt16		Int16		= new DataTypeInt16();
		public  static     DataTypeSingle		Single		= new DataTypeSingle();
		public  static     DataTypeDouble		Double		= new DataTypeDouble();
		public  static     DataTypeArray		Array		= new DataTypeArray();
		public  static     DataTypeByteMap		ByteMap		= new DataTypeByteMap();
		
		private static Type g_myStringType = ("").GetType();

		protected DT myDT;
		/// <summary>
		/// Only the base Size reads this field; no constructor shown sets it, so it stays 0 for
		/// String, Array and ByteMap.
		/// </summary>
		protected int mySize;

		/// <summary>
		/// Returns the size of a type in bytes 
		/// </summary>
		public virtual int Size {
			get {return mySize;}
		}

		public virtual string Name {
			get {return myDT.ToString();}
		}

		public virtual DT Type {
			get {return myDT;}
		}
		
		protected DataType(DT theType) {
			myDT	= theType;
		}

		/// <summary>
		/// Types are equal when their DT tags match, whatever their subclass or, for arrays, their
		/// element type.
		/// </summary>
		public virtual bool	IsA(DT theType) {
			return (myDT == theType);
		}

		public virtual bool	IsA(DataType theType) {
			return (IsA(theType.myDT));
		}

	}
}

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for DataTypeString.
	/// </summary>
	public class DataTypeString : DataType {
		public DataTypeString() : base(DT.String){
		}

		/// <summary>
		/// Lets a subclass or caller tag a string-shaped type with another DT value.
		/// </summary>
		public DataTypeString(DT theType) : base(theType){
		}
	}
}

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for DataTypeByte.
	/// </summary>
	public class DataTypeByte : DataType {
		public DataTypeByte() : base(DT.Byte){
		}

		/// <summary>
		/// Fixed width in bytes; overrides the base field, which stays 0.
		/// </summary>
		public override int Size {
			get {return 1;}
		}
	}
}

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for DataTypeDouble.
	/// </summary>
	public class DataTypeDouble : DataType {
		public DataTypeDouble() : base(DT.Double){
		}

		public override int Size {
			get {return 8;}
		}
	}
}

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for DataTypeInt16.
	/// </summary>
	public class DataTypeInt16 : DataType {
		public DataTypeInt16() : base(DT.Int16){
		}

		public override int Size {
			get {return 2;}
		}
	}
}

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for DataTypeInt32.
	/// </summary>
	public class DataTypeInt32 : DataType {
		public DataTypeInt32() : base(DT.Int32){
		}

		public override int Size {
			get {return 4;}
		}
	}
}

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for DataTypeSingle.
	/// </summary>
	public class DataTypeSingle : DataType {
		public DataTypeSingle() : base(DT.Single){
		}

		public override int Size {
			get {return 4;}
		}
	}
}

namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// This class is used to describe an array data type.
	/// </summary>
	public class DataTypeArray : DataType {
		private	DataType	myElementType;
		private	int			myNumDimensions;

		/// <summary>
		/// For example, 2 dimensions of Int16 gives "2D Array of Int16". Throws if Init has not set
		/// an element type.
		/// </summary>
		public override string Name {
			get {return myNumDimensions.ToString(System.Globalization.CultureInfo.CurrentCulture) + "D Array of " + myElementType.Name;}
		}

		public DataType ElementType {
			get {return myElementType;}
			set {myElementType = value;}
		}

		public int NumberDimensions {
			get {return myNumDimensions;}
			set {myNumDimensions = value;}
		}
	
		public DataTypeArray() : base(DT.Array){}
		
		/// <summary>
		/// Must run before Name is read; the parameterless constructor leaves the element type
		/// null.
		/// </summary>
		public void Init(int theNumDimensions, DataType theElementType) {
			myElementType	 = theElementType;
			myNumDimensions	 = theNumDimensions;
		}
	}
}
// The following subclass allows for representation of an array as a bitmap. Each
// byte represents a sensor (eg, WBC histogram, RBC histogram, etc).
namespace MeldeNex.InfFiles.Core {
	/// <summary>
	/// Summary description for DataTypeByteMap.
	/// </summary>
	public class DataTypeByteMap : DataType {
		/// <summary>
		/// Has no fixed size; the rule's Size sets how many bytes a field holds.
		/// </summary>
		public DataTypeByteMap() : base(DT.ByteMap){
		}
	}
}
