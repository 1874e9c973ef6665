/*
 * Extends the round summary partial view with one awaitable display of the won craft items
 * together with the won and total point counts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Craft.Common.Models;

namespace BB.Bingo.RoomModules.Craft.RoundSummary.Views
{
	internal interface ICraftSummaryView : IRoundSummaryPartialView
	{
		Task ShowWinRewardsAsync(IReadOnlyCollection<CraftItemModel> items, int winPoints, int totalPoints);
	}
}
