/*
 * Per-user duel outcome: a user id and that user's statistic, which PvpEventModel passes into the
 * current duel when it processes results.
 */
using BB.Features.Pvp.Core.Models;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpDuelResultsUserModel
    {
        public readonly string UserId;
        public readonly PvpUserStatisticModel Statistic;

        public PvpDuelResultsUserModel(string userId, PvpUserStatisticModel statistic)
        {
            UserId = userId;
            Statistic = statistic;
        }
    }
}
