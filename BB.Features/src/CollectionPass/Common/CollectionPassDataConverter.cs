/*
 * Turns collection pass data from two sources, a reward model and a server item DTO, into
 * CollectionPassModel values, and builds the result of applying a pass. Both model conversions add
 * ServerTime.ClientToServerTimeDelta to the end time, so passes from either source share one time
 * base. The apply result pairs the DTO's pass id with the rewards the rewards manager currently
 * lists for the pass-related events.
 */
using System;
using System.Linq;
using BB.Features.CollectionPass.Common.Communication.Dto;
using BB.Features.CollectionPass.Common.Models;
using BB.Features.Communication.Authentication;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.CollectionPass.Common
{
    public class CollectionPassDataConverter : ICollectionPassDataConverter
    {
        /// <summary>
        /// Held as a factory and invoked on each call, so the rewards manager is resolved when a
        /// result is built rather than at construction.
        /// </summary>
        private readonly Func<IRewardsManager> _rewardsManagerFactory;

        public CollectionPassDataConverter(Func<IRewardsManager> rewardsManagerFactory)
        {
            _rewardsManagerFactory = rewardsManagerFactory;
        }

        public CollectionPassModel ToCollectionPassModel(RewardModel rewardModel)
        {
            return new CollectionPassModel(rewardModel.Options.CollectionPass.Id,
                rewardModel.Options.CollectionPass.Duration,
                rewardModel.Options.CollectionPass.EndTimeUtc + ServerTime.ClientToServerTimeDelta);
        }

        public CollectionPassModel ToCollectionPassModel(CollectionPassItemDto dto)
        {
            return new CollectionPassModel(dto.id,
                TimeSpan.FromSeconds(dto.timeLeft),
                dto.endDate.ToDateTime() + ServerTime.ClientToServerTimeDelta);
        }

        public ApplyCollectionPassResultModel ToApplyCollectionPassResultModel(CollectionPassDataResponseDto dto)
        {
            var rewardEvents = new RewardEvent[]
            {
                RewardEvent.UseCollectionPass,
                RewardEvent.Achievement,
                RewardEvent.Turnin
            };
            // Keeps only rewards whose event is one of the three above; ToArray takes a snapshot
            // of them at this moment.
            var rewards = _rewardsManagerFactory.Invoke().List().Where(x => x.Event.In(rewardEvents)).ToArray();
            return new ApplyCollectionPassResultModel(rewards, dto.collectionPass.collectionPassId);
        }
    }
}
