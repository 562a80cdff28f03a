/*
 * Delegate types for form-closing notifications, which use WinForms FormClosingEventArgs, and for
 * node selections, which carry NodeSelectedEventArgs.
 */
using System.Windows.Forms;

using MeldeNex.InfFiles.Core;

namespace MeldeNex.InfWorkshop
	{
	public delegate void FormClosingEventHandler(object theSender, FormClosingEventArgs theFormClosingEventArgs);

	public delegate void NodeSelectedEventHandler(object theSender, NodeSelectedEventArgs theNodeSelectedEventArgs);

	}
