/*
 * Shows one field of a Sample as a short for a property editor; reads and writes go straight to
 * the wrapped Field.
 */
using System;
using System.ComponentModel;
using MeldeNex.InfFiles.Core;

namespace MeldeNex.InfWorkshop.FieldPropertyEditors {
    
	/// <summary>Field value of type System.Int16</summary>
		public class Int16Value : Wrapper
	{
		
		/// <summary>Wrapped short value</summary>
		[Editor(typeof(ObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
			public short Value
		{
			// The cast unboxes, so it throws unless the field holds a boxed short.
			get { return ((short)myField.Value); }
			set { myField.Value = value; }
		}
		
		/// <summary>Constructor</summary>
		public Int16Value(Sample theSample, int theRecordIndex, int theFieldIndex)
			:base (theSample, theRecordIndex, theFieldIndex)
		{	
		}
	}
}
