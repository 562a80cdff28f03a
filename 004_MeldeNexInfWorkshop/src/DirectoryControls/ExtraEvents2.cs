namespace MeldeNex.InfWorkshop.DirectoryControls
	{
	}
