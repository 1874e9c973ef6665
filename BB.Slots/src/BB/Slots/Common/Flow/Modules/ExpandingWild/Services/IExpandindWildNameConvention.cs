/*
 * Gives the expand state name for a reel and row position.
 */
namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Services
{
	internal interface IExpandindWildNameConvention
	{
		string GetExpandStateName(int reel, int row);
	}
}
