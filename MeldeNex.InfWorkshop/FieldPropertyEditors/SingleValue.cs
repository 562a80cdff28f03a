using System;
using System.ComponentModel;
using MeldeNex.InfFiles.Core;

namespace MeldeNex.InfWorkshop.FieldPropertyEditors {
		
	///<summary>
	///Class to hold the value of a single point field
    ///</summary>
	/// <history>
	/// <change name="sprint 15" date="2002.09.18">Refactored the field editors</change>
	/// </history>
	public class SingleValue : Wrapper
	{
        ///<summary>
		/// Function to encapsulate the field value in a class. The value is considered a 
        /// single because it is represented in four bytes, and the data is actually stored 
        /// in floating point format.
        ///</summary>
		[Editor(typeof(ObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public float Value
		{
			// Unboxing needs an exact float. A boxed double or int in the field makes this throw
			// rather than convert.
			get { return ((float)myField.Value); }
			// Writes a boxed float back to the field, which keeps the getter's unboxing cast
			// valid.
			set { myField.Value = value; }
		}

        ///<summary>
		/// Constructor for the class. A child class of FieldValue, which handles information 
        /// about each field in an inf file.
        ///</summary>
        ///<param name="theSample">Inf file containing the field</param>
        ///<param name="theRecordIndex">Record in which the field resides</param>
        ///<param name="theFieldIndex">Index for the field</param>
		public SingleValue(Sample theSample, int theRecordIndex, int theFieldIndex)
			:base (theSample, theRecordIndex, theFieldIndex)
		{	
		}
    }
}
