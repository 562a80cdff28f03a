// Stand-in for the VB6 list boxes of Microsoft.VisualBasic.Compatibility, which no package
// registry serves and Mono does not ship; written from the Workshop's calls only.

using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
	/// <summary>
	/// Combo box listing the machine's drives, with the current one selected.
	/// </summary>
	public class DriveListBox : ComboBox
	{
		public DriveListBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			string aCurrentRoot = System.IO.Path.GetPathRoot(Environment.CurrentDirectory);
			foreach (DriveInfo aDrive in DriveInfo.GetDrives())
			{
				int anIndex = Items.Add(aDrive.Name);
				if (string.Equals(aDrive.Name, aCurrentRoot, StringComparison.OrdinalIgnoreCase))
				{
					SelectedIndex = anIndex;
				}
			}
			if (SelectedIndex < 0 && Items.Count > 0)
			{
				SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Root of the selected drive, or "" when none is selected.
		/// </summary>
		public string Drive
		{
			get
			{
				return SelectedItem == null ? "" : (string) SelectedItem;
			}
		}
	}

	/// <summary>
	/// List box showing a parent entry ("..") and the subfolders of Path; a double-click opens
	/// the entry.
	/// </summary>
	public class DirListBox : ListBox
	{
		private const string ParentEntry = "..";

		private string myPath = "";

		public DirListBox()
		{
			Path = Environment.CurrentDirectory;
		}

		/// <summary>
		/// Folder whose subfolders are listed. Setting a missing folder throws
		/// DirectoryNotFoundException (an IOException) and keeps the previous one.
		/// </summary>
		public string Path
		{
			get
			{
				return myPath;
			}
			set
			{
				string aPath = System.IO.Path.GetFullPath(value);
				if (!Directory.Exists(aPath))
				{
					throw new DirectoryNotFoundException("Path not found: " + value);
				}

				string[] aFolders;
				try
				{
					aFolders = Directory.GetDirectories(aPath);
				}
				catch (UnauthorizedAccessException)
				{
					aFolders = new string[0];
				}
				for (int anIndex = 0; anIndex < aFolders.Length; anIndex++)
				{
					aFolders[anIndex] = System.IO.Path.GetFileName(aFolders[anIndex]);
				}
				Array.Sort(aFolders, StringComparer.OrdinalIgnoreCase);

				myPath = aPath;
				BeginUpdate();
				Items.Clear();
				if (Directory.GetParent(aPath) != null)
				{
					Items.Add(ParentEntry);
				}
				Items.AddRange(aFolders);
				EndUpdate();
			}
		}

		/// <summary>
		/// Makes the selected entry the new Path, then raises DoubleClick.
		/// </summary>
		protected override void OnDoubleClick(EventArgs theEventArgs)
		{
			string anEntry = SelectedItem as string;
			if (anEntry == ParentEntry)
			{
				Path = Directory.GetParent(myPath).FullName;
			}
			else if (anEntry != null)
			{
				Path = System.IO.Path.Combine(myPath, anEntry);
			}
			base.OnDoubleClick(theEventArgs);
		}
	}

	/// <summary>
	/// List box showing the names of the files in Path that match Pattern.
	/// </summary>
	public class FileListBox : ListBox
	{
		private string myPath = "";
		private string myPattern = "*.*";
		private bool myHidden = false;

		/// <summary>
		/// Folder whose files are listed; empty or missing lists nothing.
		/// </summary>
		public string Path
		{
			get
			{
				return myPath;
			}
			set
			{
				myPath = value ?? "";
				Refill();
			}
		}

		/// <summary>
		/// "*.ext" (extension compared without case), "*.*" or "*" for all, or an exact name.
		/// </summary>
		public string Pattern
		{
			get
			{
				return myPattern;
			}
			set
			{
				myPattern = value ?? "*.*";
				Refill();
			}
		}

		/// <summary>
		/// Whether hidden files are listed too.
		/// </summary>
		public bool Hidden
		{
			get
			{
				return myHidden;
			}
			set
			{
				myHidden = value;
				Refill();
			}
		}

		private bool Matches(string theName)
		{
			if (myPattern == "*" || myPattern == "*.*")
			{
				return true;
			}
			if (myPattern.StartsWith("*."))
			{
				return theName.EndsWith(myPattern.Substring(1), StringComparison.OrdinalIgnoreCase);
			}
			return string.Equals(theName, myPattern, StringComparison.OrdinalIgnoreCase);
		}

		private void Refill()
		{
			BeginUpdate();
			Items.Clear();
			if (myPath.Length > 0 && Directory.Exists(myPath))
			{
				string[] aFiles = Directory.GetFiles(myPath);
				Array.Sort(aFiles, StringComparer.OrdinalIgnoreCase);
				foreach (string aFile in aFiles)
				{
					string aName = System.IO.Path.GetFileName(aFile);
					if (Matches(aName) && (myHidden || (File.GetAttributes(aFile) & FileAttributes.Hidden) == 0))
					{
						Items.Add(aName);
					}
				}
			}
			EndUpdate();
		}
	}
}
