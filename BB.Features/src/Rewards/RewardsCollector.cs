/*
 * Collects incoming reward DTOs in three steps. It drops nulls and any DTO that a filter rejects,
 * passes the filtered list to AchievementRewardsGrouper.Group, then converts, stores and processes
 * each remaining DTO. Grouping runs on the list before conversion, so conversion works on the list
 * as Group leaves it. Each reward is added to the repository before any processor sees it.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Grouping;

namespace BB.Features.Rewards
{
    internal class RewardsCollector : IRequestCollector<RewardDto>
    {
        private readonly IRewardFilter[]        _rewardFilters;
        private readonly IRewardsRepository     _rewardsRepository;
        private readonly IRewardProcessor[]     _rewardProcessors;
        private readonly Converters.IRewardConverter _rewardConverter;

        public RewardsCollector(
            IRewardFilter[]           rewardFilters,
            IRewardsRepository        rewardsRepository,
            IRewardProcessor[]        rewardProcessors,
            Converters.IRewardConverter rewardConverter)
        {
            _rewardFilters     = rewardFilters;
            _rewardsRepository = rewardsRepository;
            _rewardProcessors  = rewardProcessors;
            _rewardConverter   = rewardConverter;
        }

        public void Collect(IDataEnumerator<RewardDto> enumerator)
        {
            var filteredRewards = GetFilteredRewards(enumerator);
            AchievementRewardsGrouper.Group(filteredRewards);
            AddAndProcessRewards(filteredRewards);
        }

        private List<RewardDto> GetFilteredRewards(IDataEnumerator<RewardDto> enumerator)
        {
            var result = new List<RewardDto>();

            foreach (var rewardDto in enumerator.Enumerate().Where(x => x != null))
            {
                // A DTO is kept only if every filter matches; &= still runs all filters, and with
                // no filters every non-null DTO passes.
                var match = true;
                foreach (var rewardFilter in _rewardFilters)
                {
                    match &= rewardFilter.Match(rewardDto);
                }

                if (match)
                {
                    result.Add(rewardDto);
                }
            }

            return result;
        }

        private void AddAndProcessRewards(List<RewardDto> rewardDtos)
        {
            foreach (var rewardDto in rewardDtos)
            {
                var reward = _rewardConverter.Convert(rewardDto);
                _rewardsRepository.Add(reward);

                // For each processor, the reward itself is processed first and then every reward
                // in Options.Rewards, before the next processor starts.
                foreach (var rewardProcessor in _rewardProcessors)
                {
                    rewardProcessor.Process(reward);

                    if (reward.Options?.Rewards != null)
                    {
                        foreach (var subscriptionReward in reward.Options.Rewards)
                        {
                            rewardProcessor.Process(subscriptionReward);
                        }
                    }

                }
            }
        }
    }
}
