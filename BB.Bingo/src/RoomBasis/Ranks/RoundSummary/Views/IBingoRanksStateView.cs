/*
 * Round summary state view with sharing that asynchronously shows ranks from an array of long
 * values, and hides the ranks and the rank rewards separately.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.RoundSummary.Views
{
    internal interface IBingoRanksStateView : IRoundSummaryStateViewWithShare, IRoundSummaryStateView, IContentView, IDisposableOwner
    {
        Task ShowRanksAsync(long[] ranks);

        Task HideRanksAsync();

        Task HideRankRewardsAsync();
    }
}
