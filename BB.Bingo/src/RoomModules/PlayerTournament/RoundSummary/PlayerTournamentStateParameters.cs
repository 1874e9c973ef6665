/*
 * Round-summary parameters shared by both tournament states. The claimed rewards go to the base,
 * and Summary holds the points, the ranks and the merged items to show.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    internal class PlayerTournamentStateParameters : RoundSummaryStateParameters
    {
        public readonly TournamentSummaryModel Summary;

        public PlayerTournamentStateParameters(IReadOnlyCollection<RewardModel> rewards, TournamentSummaryModel summary)
            : base(rewards)
        {
            Summary = summary;
        }
    }
}
