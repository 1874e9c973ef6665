/*
 * Raises meta challenge events: a two-int Changed, balance and progress changes, round completion
 * and event completion. The last two carry the same payload types that IMetaChallengeDataUpdater
 * takes: a round model and a reward list.
 */
using System;
using System.Collections.Generic;
using BB.Features.MetaChallenge.Common.Communication.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.MetaChallenge.Common
{
    public interface IMetaChallengeEventProducer
    {
        event Action<int, int> Changed;
        event Action<int> BalanceChanged;
        event Action<int> ProgressChanged;
        event Action<MetaChallengeRoundModel> RoundCompleted;
        event Action<IReadOnlyList<RewardModel>> EventCompleted;
    }
}
