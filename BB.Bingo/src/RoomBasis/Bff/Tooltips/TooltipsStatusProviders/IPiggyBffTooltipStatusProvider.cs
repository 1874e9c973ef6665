/*
 * Adds nothing to IBffTooltipStatusProvider; it gives the piggy tooltip status its own type.
 */
namespace BB.Bingo.RoomBasis.Bff.Tooltips.TooltipsStatusProviders
{
	internal interface IPiggyBffTooltipStatusProvider : IBffTooltipStatusProvider
	{
	}
}
