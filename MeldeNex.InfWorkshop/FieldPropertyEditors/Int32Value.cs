/*
 * Presents one field of a sample as an int property, edited through ObjectEditor.
 */
using System;
using System.ComponentModel;
using MeldeNex.InfFiles.Core;

namespace MeldeNex.InfWorkshop.FieldPropertyEditors {
    
	/// <summary>Field value of type System.Int32</summary>
		public class Int32Value : Wrapper
	{
		
		/// <summary>Wrapped int value</summary>
		[Editor(typeof(ObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
			public int Value
		{
			// Unboxing needs exactly a boxed int; a null or other-typed Value throws.
			get { return ((int)myField.Value); }
			set { myField.Value = value; }
		}
		
		/// <summary>Constructor</summary>
		public Int32Value(Sample theSample, int theRecordIndex, int theFieldIndex)
			:base (theSample, theRecordIndex, theFieldIndex)
		{	
		}
	}
}
