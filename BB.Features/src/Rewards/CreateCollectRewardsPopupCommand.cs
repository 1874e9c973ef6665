/*
 * Builds the collect-rewards popup from an array of rewards. Rewards with a negative amount or no
 * view support are dropped first. The remaining rewards are grouped by a context creator, and the
 * popup is built only when the context counts at least the requested minimum. Construction runs
 * through AsyncOps.TryOnBackgroundThread. The popup is returned only when that attempt completed
 * and the token was not cancelled; otherwise an empty result comes back. Sections are added in a
 * fixed order: priority rewards, power-ups, single rewards, then one combined status points and
 * credits section, all sized by the total reward count.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps;
using Core;
using Core.Utils;
using BB.Features.Rewards.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Rewards
{
    public class CreateCollectRewardsPopupCommand : ICreateCollectRewardsPopupCommand
    {
        private readonly IUiFactory _uiFactory;
        private readonly IRewardDescriptionTextCreator _descriptionCreator;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICollectRewardsPopupContextCreator _contextCreator;
        private readonly IPowerUpViewsFactory _powerUpViewsFactory;

        public CreateCollectRewardsPopupCommand(
            IUiFactory uiFactory,
            IRewardDescriptionTextCreator descriptionCreator,
            IRewardViewFactory rewardViewFactory,
            ICollectRewardsPopupContextCreator contextCreator,
            IPowerUpViewsFactory powerUpViewsFactory)
        {
            _uiFactory = uiFactory;
            _descriptionCreator = descriptionCreator;
            _rewardViewFactory = rewardViewFactory;
            _contextCreator = contextCreator;
            _powerUpViewsFactory = powerUpViewsFactory;
        }

        /// <summary>
        /// A minimum of 1 means a context whose TotalRewardsCount is 0 yields an empty result
        /// instead of an empty popup.
        /// </summary>
        public Task<OperationResult<ICollectRewardsPopup>> ExecuteAsync(RewardModel[] rewards, CancellationToken token)
        {
            return ExecuteAsync(rewards, 1, token);
        }

        public async Task<OperationResult<ICollectRewardsPopup>> ExecuteAsync(RewardModel[] rewards, int minimumRewardsToShow, CancellationToken token)
        {
            // Filtering happens before the context is built, so a dropped reward neither gets a
            // section nor counts toward TotalRewardsCount.
            var filteredRewards = rewards.Where(IsRewardDisplayable).ToArray();
            var context = _contextCreator.Create(filteredRewards);

            // Example: minimumRewardsToShow 2 with one displayable reward returns an empty
            // OperationResult without creating any UI.
            if (context.TotalRewardsCount < minimumRewardsToShow)
            {
                return new OperationResult<ICollectRewardsPopup>();
            }

            var createPopupResult = await AsyncOps.TryOnBackgroundThread(() => CreatePopup(context), token);

            // A completed attempt is still discarded if the token was cancelled in the meantime,
            // so the popup already created is not handed to the caller.
            if (createPopupResult.IsCompleted && !token.IsCancellationRequested)
            {
                return new OperationResult<ICollectRewardsPopup>(createPopupResult.Result);
            }

            return new OperationResult<ICollectRewardsPopup>();
        }

        /// <summary>
        /// Creates the popup first and then adds sections through local functions that capture the
        /// popup and one shared section size. The section order below sets the order in which
        /// rewards appear.
        /// </summary>
        protected ICollectRewardsPopup CreatePopup(CollectRewardsPopupContext context)
        {
            var popupPickSectionType = GetPreferredSectionType(context.TotalRewardsCount);
            var popup = _uiFactory.Create<ICollectRewardsPopup>(true);

            if (context.HasPriorityRewards)
            {
                CreateRewards(context.PriorityRewards);
            }
            CreatePowerUp();
            CreateRewards(context.SingleRewards);
            CreateOneReward(context);

            return popup;

            void CreatePowerUp()
            {
                if (context.IsPowerUpExists)
                {
                    // Makes one icon view per PowerUpAmount entry from its key and value, and
                    // places all power-ups together in a single multi-icon section.
                    var powerUpViews = context.PowerUpAmount.Select(pair =>
                    {
                        var powerUpView = _powerUpViewsFactory.CreateIconView(pair.Key, pair.Value);
                        return (IContentView)powerUpView;
                    }).ToList();

                    popup.CreateMultipleIconsSection(popupPickSectionType, powerUpViews);
                }
            }

            // Each reward gets its own section, with a view and a description built from that same
            // reward.
            void CreateRewards(IEnumerable<RewardModel> rewards)
            {
                foreach (var reward in rewards)
                {
                    var view = _rewardViewFactory.Create(reward);
                    var rewardDescription = _descriptionCreator.Create(reward);

                    popup.CreateSingleIconSection(popupPickSectionType, view, rewardDescription);
                }
            }

            // Status points and reward credits share one section. The status points text is
            // primary when present, so credits become secondary only when both exist. Example:
            // credits alone gives primary = credits text and secondary = null.
            void CreateOneReward(CollectRewardsPopupContext ctx)
            {
                if (!ctx.IsOneRewardExists)
                {
                    return;
                }

                string primaryDescription = null;
                string secondaryDescription = null;

                if (ctx.StatusPointsReward != null)
                {
                    primaryDescription = _descriptionCreator.Create(ctx.StatusPointsReward);
                }

                if (ctx.RewardCreditsReward != null)
                {
                    var description = _descriptionCreator.Create(ctx.RewardCreditsReward);

                    if (primaryDescription == null)
                    {
                        primaryDescription = description;
                    }
                    else
                    {
                        secondaryDescription = description;
                    }
                }

                // The icon is the status-points view even when only reward credits are present.
                var iconView = _rewardViewFactory.Create(RewardType.StatusPoints);
                popup.CreateSingleIconSection(popupPickSectionType, iconView, primaryDescription, secondaryDescription);
            }
        }

        /// <summary>
        /// An amount of exactly 0 still passes. Only negative amounts or rewards the view factory
        /// does not support are excluded.
        /// </summary>
        private bool IsRewardDisplayable(RewardModel reward)
        {
            var amountOk = reward.Amount >= 0;
            var supported = _rewardViewFactory.IsSupported(reward);
            return amountOk && supported;
        }

        /// <summary>
        /// Maps the total count to a section size: 1 or 2 give Big, 3 gives Medium, and any other
        /// value, including 0 and 4 or more, gives Small.
        /// </summary>
        private static RewardsSectionType GetPreferredSectionType(int rewardsCount)
        {
            switch (rewardsCount)
            {
                case 1:
                case 2:
                    return RewardsSectionType.Big;
                case 3:
                    return RewardsSectionType.Medium;
                default:
                    return RewardsSectionType.Small;
            }
        }
    }
}
