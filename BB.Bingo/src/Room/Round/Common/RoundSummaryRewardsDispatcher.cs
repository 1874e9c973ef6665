/*
 * Applies the rewards gathered in a RoundSummaryContext once the round summary is shown. Xp, soft
 * currency and hard currency are taken out of the context's queue first, and each is sent as a
 * single summed amount. Everything still in the queue is then passed to the collection overload of
 * Dispatch. After that, the city progress is handled when it is available, and any rewards in a
 * stars progress context are handled last.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.EndRound.RoundSummary.Common.Models;
using BB.Bingo.Room.Round.Common.Models;
using BB.Features.City;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Monosyne.ComponentModel;

namespace BB.Bingo.Room.Round.Common
{
    internal partial class RoundSummaryRewardsDispatcher : IRoundSummaryRewardsDispatcher
    {
        private readonly IRewardsDispatcher _rewardsDispatcher;
        private readonly IRewardsRepository _rewardsRepository;
        private readonly ICityProgressHandler _cityProgressHandler;

        public RoundSummaryRewardsDispatcher(IRewardsDispatcher rewardsDispatcher,
                                             IRewardsRepository rewardsRepository,
                                             ICityProgressHandler cityProgressHandler)
        {
            _rewardsDispatcher = rewardsDispatcher;
            _rewardsRepository = rewardsRepository;
            _cityProgressHandler = cityProgressHandler;
        }

        public void Dispatch(RoundSummaryContext context)
        {
            // Extracting these three types before ExtractAllRewards keeps them out of the
            // per-reward dispatch, so each is granted only once, as a total.
            var xpRewards = context.ExtractRewardFromDispatch(RewardType.Xp);
            DispatchSum(xpRewards, RewardType.Xp);

            var chipsRewards = context.ExtractRewardFromDispatch(RewardType.CurrencySoft);
            DispatchSum(chipsRewards, RewardType.CurrencySoft);

            var keyRewards = context.ExtractRewardFromDispatch(RewardType.CurrencyHard);
            DispatchSum(keyRewards, RewardType.CurrencyHard);

            Dispatch(context.ExtractAllRewards());
            UpdateRoomProgress(context.CityInfo.Id, context.CityProgressInfo);

            if(context.StarsProgressContext != null)
            {
                ReturnStarsRewards(context.StarsProgressContext.Rewards);
            }
        }

        /// <summary>
        /// An empty group returns early, so no zero-amount dispatch is made. Otherwise the amounts
        /// are added up, so rewards of 10 and 25 become a single dispatch of 35.
        /// </summary>
        private void DispatchSum(IReadOnlyCollection<RewardModel> rewards, RewardType type)
        {
            if(!rewards.Any())
            {
                return;
            }

            var reward = rewards.Sum(x => x.Amount);
            _rewardsDispatcher.Dispatch(type, reward);
        }       

        /// <summary>
        /// When IsAvaliable is false, progress is left untouched and the handler is not called.
        /// </summary>
        private void UpdateRoomProgress(int cityId, CityProgressInfo progressInfo)
        {
            if(progressInfo.IsAvaliable)
            {
                _cityProgressHandler.HandleCityProgress(cityId, progressInfo.SummaryProgress);
            }
        }
    }
}
