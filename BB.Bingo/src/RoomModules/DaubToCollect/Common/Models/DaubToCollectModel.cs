namespace BB.Bingo.RoomModules.DaubToCollect.Common.Models
{
	/// <summary>
	/// The daub-to-collect module as the server turned it on: the name of its asset package.
	/// </summary>
	internal class DaubToCollectModel
	{
		public string ModName;
	}
}
