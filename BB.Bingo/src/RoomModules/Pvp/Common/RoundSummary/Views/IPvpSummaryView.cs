/*
 * A Pvp round summary view: Init sets the starting and collected tickets and the items, ShowAsync
 * takes an item count, and GetIncreaseAction builds an action from the old and updated tickets and
 * a duration. IsDisposed lets callers check before use.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Pvp.Common.Models;

using Monosyne.Actions;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pvp.Common.RoundSummary.Views
{
    internal interface IPvpSummaryView : IRoundSummaryPartialView
    {
        bool IsDisposed { get; }

        AbstractAction GetIncreaseAction(int tickets, int updatedTickets, int increasingTime);
        void Init(int tickets, int collectedTickets, IReadOnlyCollection<PvpItemModel> items);
        Task ShowAsync(int itemCount);
    }
}
