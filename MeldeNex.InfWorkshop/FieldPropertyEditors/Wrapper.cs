using System;
using System.ComponentModel;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfFiles.Utilities;

namespace MeldeNex.InfWorkshop.FieldPropertyEditors {
	/// <summary>
	///A class encapsulating a single field in an inf file </summary>
	///<history>
	/// <change name="sprint 15" date="2002.09.18">Refactored the field editors</change>
	///</history>
	
	public class Wrapper
	{
		/// <summary>Name of field the wrapper wraps</summary>
		[Description("Name of field")]
			public string Name 
		{
			get { return myField.Name;}
		}
		
		/// <summary>Value of filed the wrapper wraps</summary>
		[Editor(typeof(ObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Field value")]
			public object Value
		{
			// This untyped accessor passes any object straight to the field. A subclass's typed
			// getter then fails if the stored type changes.
			get { return myField.Value; }
			set { myField.Value = value; }
		}
        
		/// <summary>Size of field in bytes</summary>
		[Description("Size of field in bytes")]
			public int Size 
		{
			get { return myField.Size;}
		}
        
		/// <summary>Offset into the INF file</summary>
		[Description("Offset into the INF file")]
			public int Offset 
		{
			get { return myField.Offset;}
		}
        
		/// <summary>Type of data</summary>
		[Description("Type of data")]
			public string Type 
		{
			// This reports the runtime type of the current value, so a null value throws here.
			get { return myField.Value.GetType().ToString();}
		}


		/// Internal raw Field
		protected internal Field myField = null;

		///<summary>
		/// Constructor for Wrapper class. This class encapsulates information 
        /// about each field in an inf file.
        ///</summary>
        ///<param name="theSample">Inf file that contains the field</param>
        ///<param name="theRecordIndex">Record index that contains the field</param>        
        ///<param name="theFieldIndex">Field index that represents this field</param> 
		public Wrapper (Sample theSample, int theRecordIndex, int theFieldIndex)
		{
			// The field is looked up once here. Later edits go to this same field object instead
			// of being looked up again by its indexes.
			myField = theSample.GetInfField(theRecordIndex, theFieldIndex);
		}

		///<summary>
		/// Returns a field object.
        ///</summary>
		public Field GetField()
		{
			return myField;
		}

    }

}
