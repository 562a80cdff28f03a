using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using MeldeNex.InfWorkshop.FieldPropertyEditors;

namespace MeldeNex.InfWorkshop
    {
    /// <summary>
    /// Provides the GUI for property editors.
    /// </summary>
    /// <remarks>
	/// Allows somesort of toString() to be shown to user instead of the .NET type.
    /// </remarks>
    internal class ObjectEditor : UITypeEditor
        {
        /// <summary>
        /// Invoked by the property grid to determine the GUI style.
        /// </summary>
        /// <param name="context">A service context.</param>
        /// <returns>UITypeEditorEditStyle</returns>
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
            {
            // context.Instance is a Wrapper object, want to get at underlying
            // Wrapper.Value and from this get at the actual type.
			if (context == null || context.Instance == null)
				{
				return base.GetEditStyle(context);
				}

			// Assumes context.Instance is a Wrapper whose Value is not null; any other instance
			// throws on the cast or the GetType call.
			string myType = ((Wrapper) context.Instance).Value.GetType().ToString();
			// IsInterned returns the interned copy when one exists and null otherwise, so a type
			// name with no interned copy never matches a case and falls to Modal.
			switch (string.IsInterned(myType))
				{
				// These types get a drop-down style editor; every other value type gets a modal
				// dialog.
				case "System.UInt16":
				case "System.String":
				case "System.Byte":
				case "System.Single":
				case "System.Collections.ArrayList":
					return UITypeEditorEditStyle.DropDown;

				default:
					return UITypeEditorEditStyle.Modal;

				}
            }


        /// <summary>
        /// Invoked by the property grid as user drops down the editor.  We display our own GUI to allow for better editing experiance.
        /// </summary>
        /// <param name="context">Service context.</param>
        /// <param name="provider">Something you can request an editor object from.</param>
        /// <param name="theValue">Object to be edited.</param>
        /// <returns>Edited object.</returns>
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object theValue )
            {

            // Cast value requested from the service provider so we have
            // access to the service editor object.
            myService = (IWindowsFormsEditorService)provider.GetService( typeof( IWindowsFormsEditorService ) );
            // Without the editor service no dialog is shown and the value comes back unchanged.
            if( myService != null )
                {
                // Our editor
                using( ObjectEditorForm myForm = new ObjectEditorForm( theValue, context ) )
                    {
                    // On OK the text typed into the form becomes the value, converted to the
                    // property's type.
                    if( myService.ShowDialog( myForm ) == DialogResult.OK )
                        theValue = context.PropertyDescriptor.Converter.ConvertFromString( (string) myForm.EditedValue );
                    }
                }

            return base.EditValue( context, provider, theValue );
            }

        /// <summary>
        /// Editor service.  Allow displaying our own GUI.
        /// </summary>
        private IWindowsFormsEditorService myService = null;
        }
    }
