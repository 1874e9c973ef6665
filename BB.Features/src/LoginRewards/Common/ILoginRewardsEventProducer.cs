/*
 * Exposes a single parameterless event that is raised when login rewards are received.
 */
using System;

namespace BB.Features.LoginRewards.Common
{
    public interface ILoginRewardsEventProducer
    {
        event Action LoginRewardsReceived;
    }
}
