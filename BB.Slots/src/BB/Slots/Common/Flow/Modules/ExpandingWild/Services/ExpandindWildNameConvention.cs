/*
 * Returns the state name "anim" for every reel and row, whatever the arguments.
 */
namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Services
{
	internal class ExpandindWildNameConvention : IExpandindWildNameConvention
	{
		public string GetExpandStateName(int reel, int row)
		{
			return "anim";
		}
	}
}
