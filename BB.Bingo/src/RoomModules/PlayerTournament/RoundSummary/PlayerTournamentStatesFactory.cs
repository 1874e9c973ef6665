/*
 * Decides which tournament state, if any, joins a round summary. It claims the round's tournament
 * points from the facade and keeps those that carry tournament options. It merges them into one
 * item per type and builds a summary from the info model's totals and ranks. Both states get the
 * same parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    /// <summary>
    /// Builds at most one tournament state per round summary from the round's tournament points:
    /// the bingo-inflow state when the points came from bingos and the room shows the inflow
    /// animation, else the items state. The items are merged per type, as the meta challenge does.
    /// </summary>
    internal class PlayerTournamentStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IPlayerTournamentInfoProvider _infoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<PlayerTournamentStateParameters, PlayerTournamentState> _createStateFunc;
        private readonly Func<PlayerTournamentStateParameters, PlayerTournamentBingoInflowState> _createBingoInflowStateFunc;

        public PlayerTournamentStatesFactory(
            IPlayerTournamentInfoProvider infoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<PlayerTournamentStateParameters, PlayerTournamentState> createStateFunc,
            Func<PlayerTournamentStateParameters, PlayerTournamentBingoInflowState> createBingoInflowStateFunc)
        {
            _infoProvider = infoProvider;
            _rewardsFacade = rewardsFacade;
            _createStateFunc = createStateFunc;
            _createBingoInflowStateFunc = createBingoInflowStateFunc;
        }

        /// <summary>
        /// An iterator: nothing runs, the claim included, until the caller enumerates the result.
        /// It yields nothing when the tournament is inactive or no points qualify.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_infoProvider.IsActive)
                yield break;

            var rewards = _rewardsFacade.ClaimPlayerTournamentPoints()
                .Where(r => r.Options?.PlayerTournament != null)
                .ToArray();
            if (rewards.Length == 0)
                yield break;

            var info = _infoProvider.InfoModel;
            // Two Big rewards of 2 and 3 and one Mega reward of 1 become Big 5 and Mega 1, ordered
            // by the item type's value.
            var items = rewards
                .GroupBy(r => r.Options.PlayerTournament.ItemType)
                .OrderBy(g => g.Key)
                .Select(g => new PlayerTournamentProgressItemModel(g.Key, g.Sum(r => r.Amount)))
                .ToArray();
            var summary = new TournamentSummaryModel(info.TotalPoints,
                rewards.Sum(r => (long)r.Options.PlayerTournament.Points), info.OldRank, info.Rank, info.HasRank, items);
            var parameters = new PlayerTournamentStateParameters(rewards, summary);

            if (info.ShowInflowAnimation && rewards.Any(r => r.IsPlayerTournamentBingoInflowPoints()))
                yield return _createBingoInflowStateFunc(parameters);
            else
                yield return _createStateFunc(parameters);
        }
    }
}
