/*
 * Inspects each processed reward. Level and star rewards can carry FTUE info in their options,
 * which is handed to the info collector. A reward whose event is the store power-up tutorial
 * completion gift raises StorePowerupGiftRewardReceived on the FTUE event aggregator.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using System;

namespace BB.Features.Ftue.Infrastructure
{
    internal class FtueRewardProcessor : IRewardProcessor
    {
        private readonly IFtueInfoCollector _infoCollector;
        private readonly FtueEventAggregator _eventAggregator;

        public FtueRewardProcessor(IFtueInfoCollector infoCollector, FtueEventAggregator eventAggregator)
        {
            _infoCollector = infoCollector;
            _eventAggregator = eventAggregator;
        }

        public void Process(RewardModel reward)
        {
            if (reward.Type == RewardType.Level || reward.Type == RewardType.Stars)
            {
                // Rewards without options are skipped. When options are present, their Ftue value
                // is passed on as is.
                if (reward.Options != null)
                {
                    _infoCollector.TryCollect(reward.Options.Ftue);
                }
            }

            // This check is independent of the type check above, so a single reward can both
            // supply info and raise the gift event.
            if (reward.Event == RewardEvent.FtueStorePowerupTutorialCompletionGift)
            {
                _eventAggregator.StorePowerupGiftRewardReceived.Raise();
            }
        }
    }
}
