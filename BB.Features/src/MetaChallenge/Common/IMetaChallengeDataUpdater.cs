/*
 * Pushes new meta challenge data in: the current round's progress and balance, the next round's
 * model and the final rewards list.
 */
using System.Collections.Generic;
using BB.Features.MetaChallenge.Common.Communication.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.MetaChallenge.Common
{
    public interface IMetaChallengeDataUpdater
    {
        void UpdateCurrentRound(int progress, int balance);
        
        void UpdateNextRound(MetaChallengeRoundModel roundModel);

        void UpdateFinalRewards(IReadOnlyList<RewardModel> finalRewards);
    }
}
