using System;
using System.ComponentModel;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfFiles.Utilities;

namespace MeldeNex.InfWorkshop.FieldPropertyEditors {
	/// <summary>Field value of type string</summary>
	/// <history>
	/// <change name="sprint 15" date="2002.09.18">Refactored the field editors</change>
	/// </history>
	public class StringValue : Wrapper
	{
		/// <summary>Wrapped string value</summary>
		[Editor(typeof(ObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Value
		{
			// Gives back the string as it was set, so the grid sees its edit taken; the field
			// holds it padded to its size.
			get { return (myValue != null) ? myValue : ((string)(myField.Value)); }
			set
			{   
				// check for a well formed string
				if (value.Length <= myField.Size)
				{
					myField.Value = value.PadRight(myField.Size,' ');
					myValue = value;
				}
				else
				{
					// string is too long
					throw new Exception("String too long");
				}
					
			}
		}
		
		/// <summary>The string last set, before padding</summary>
		private string myValue = null;

		/// <summary>Constructor</summary>
		public StringValue(Sample theSample, int theRecordIndex, int theFieldIndex)
			:base (theSample, theRecordIndex, theFieldIndex)
		{	
		}
	}
}
