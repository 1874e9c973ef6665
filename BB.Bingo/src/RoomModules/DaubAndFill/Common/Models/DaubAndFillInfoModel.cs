/*
 * Carries the skin name that the module's asset bundle paths are built from.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	internal class DaubAndFillInfoModel
	{
		public readonly string SkinName;

		public DaubAndFillInfoModel(string skinName)
		{
			SkinName = skinName;
		}
	}
}
