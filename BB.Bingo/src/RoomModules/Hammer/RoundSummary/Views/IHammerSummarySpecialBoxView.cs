/*
 * Contract for the special-box part of the hammer round summary, with awaitable play and hide.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
    public interface IHammerSummarySpecialBoxView : IRoundSummaryPartialView
    {
        Task HideAsync();

        Task PlayAsync();
    }
}
