/*
 * Loads tournament assets asynchronously: the bingo inflow animation config, the two summary
 * animation views, a summary reward item, the card icon, and a reward icon per item type. Each
 * call takes a cancellation token and returns an OperationResult that the caller checks before
 * use.
 */
using BB.Assets;
using BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Communication.Model;

using Core;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal interface IPlayerTournamentViewsFactory
    {
        Task<OperationResult<PlayerTournamentBingoInflowAnimationConfig>> GetBingoInflowAnimationConfigAsync(CancellationToken token);
        Task<OperationResult<IPlayerTournamentSummaryAnimView>> CreateRoundSummaryAnimationViewAsync(CancellationToken token);
        Task<OperationResult<IPlayerTournamentBingoInflowSummaryAnimView>> CreateBingoInflowRoundSummaryAnimationViewAsync(CancellationToken token);
        /// <summary>
        /// Rank rewards and tournament rewards arrive as separate read-only collections and are
        /// used to build one item view.
        /// </summary>
        Task<OperationResult<ITournamentRewardItemView>> CreateBingoInflowRoundSummaryRewardItemViewAsync(
            IReadOnlyCollection<RewardModel> rankRewards, IReadOnlyCollection<RewardModel> tournamentRewards,
            CancellationToken token);
        Task<OperationResult<Round.Views.ITournamentCardIconView>> CreateTournamentCardIconViewAsync(CancellationToken token);
        Task<OperationResult<IContentView>> CreateRewardIconViewAsync(PlayerTournamentItemType itemType, CancellationToken token);
    }
}
