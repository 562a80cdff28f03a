/*
 * Delegate signatures for events about the output filename and location, the input file choice,
 * the file list count and file double-clicks. Each passes the sender plus either an event-args
 * object or a single plain value.
 */
namespace MeldeNex.InfWorkshop.DirectoryControls
	{
	public delegate void OutputFilenameChangedEventHandler(
		object theSender,
		OutputFilenameChangedEventArgs theOutputFilenameChangedEventArgs);

	public delegate void OutputLocationChangedEventHandler(
		object theSender,
		string theOutputLocation);

	public delegate void InputFilesChoiceChangedEventHandler( object theSender,
		InputFilesChoiceChangedEventArgs theInputFilesChoiceChangedEventArgs);

	public delegate void FilesListBoxCountChangedEventHandler(
		object theSender,
		int theFilesListBoxCount);

	public delegate void FileDoubleClickedEventHandler( object theSender, string theFilename);
	}
