/*
 * Round-summary state view for chef ingredients. It is configured asynchronously from reward
 * models, then shows, hides and scrolls the ingredients through awaitable steps, with support for
 * sharing and fly reward points.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Chef.RoundSummary.Views
{
    internal interface IChefIngredientsStateView : IRoundSummaryStateViewWithShare, IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        Task ConfigureAsync(IReadOnlyCollection<RewardModel> rewards);
        Task ShowIngredientsAsync();
        Task HideIngredientsAsync();
        Task ScrollAsync();
    }
}
