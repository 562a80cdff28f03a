using System;
using System.ComponentModel;
using MeldeNex.InfFiles.Core;
namespace MeldeNex.InfWorkshop.FieldPropertyEditors {

	/// <summary>Field value of type System.Byte</summary>
	/// <history>
	/// <change name="sprint 15" date="2002.09.18">Refactored the field editors</change>
	/// </history>
	public class ByteValue : Wrapper
	{
		/// <summary>Wrapped byte value</summary>
		[Editor(typeof(ObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
			public byte Value
		{
			// This cast unboxes, so it throws unless the field's value is boxed as exactly a byte.
			get { return ((byte)myField.Value); }
			// Stores a boxed byte, so the getter's cast still holds afterwards.
			set { myField.Value = value; }
		}
		
		/// <summary>Constructor</summary>
		public ByteValue(Sample theSample, int theRecordIndex, int theFieldIndex)
			:base (theSample, theRecordIndex, theFieldIndex)
		{	
		}
	}
}
