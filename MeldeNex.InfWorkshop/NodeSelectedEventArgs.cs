/*
 * Carries the record and field indexes, with their descriptions, for a node-selection event. Each
 * property reads and writes its own private field without checks, so the indexes default to 0 and
 * the descriptions to null until they are set.
 */
using System;
using System.Windows.Forms;

namespace MeldeNex.InfWorkshop
	{
	/// <summary>
	///     Required to support NodeSelectedEventHandler.
	/// </summary>
	public class NodeSelectedEventArgs : EventArgs
		{
		public int RecordIndex
			{
			get
				{
				return myRecordIndex;
				}
			set
				{
				myRecordIndex = value;
				}
			}

		public int FieldIndex
			{
			get
				{
				return myFieldIndex;
				}
			set
				{
				myFieldIndex = value;
				}

			}
		public string RecordDescription
			{
			get
				{
				return myRecordDescription;
				}
			set
				{
				myRecordDescription = value;
				}
			}

		public string FieldDescription
			{
			get
				{
				return myFieldDescription;
				}
			set
				{
				myFieldDescription = value;
				}
			}

		private int myRecordIndex;
		private int myFieldIndex;
		private string myRecordDescription;
		private string myFieldDescription;

		}

	}
