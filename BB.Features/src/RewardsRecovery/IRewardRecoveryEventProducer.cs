/*
 * Exposes a parameterless event for when recovery rewards are received.
 */
using System;

namespace BB.Features.RewardsRecovery
{
    public interface IRewardRecoveryEventProducer
    {
        event Action RecoveryRewardsReceived;
    }
}
