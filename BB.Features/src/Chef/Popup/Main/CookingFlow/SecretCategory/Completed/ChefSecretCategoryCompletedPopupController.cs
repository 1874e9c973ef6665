/*
 * Controls the secret category completion popup on top of the shared completion-popup base. It
 * chooses the feed post to share, preferring a brag from a category-set completion reward over the
 * one in the reward it was opened with. It closes the popup right after the base handles continue,
 * and it counts category-completion rewards as completion rewards. Each analytics notice for the
 * completing-category flow carries the id of the restaurant's last completed category.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.CookingFlow.Common;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Completed
{
    internal class ChefSecretCategoryCompletedPopupController : ChefCompletionPopupControllerBase<IChefSecretCategoryCompletedPopup>
    {
        private readonly RewardModel _rewardModel;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ChefSession _chefSession;
        private readonly IChefAnalytics _chefAnalytics;
        /// <summary>
        /// Snapshot taken in the constructor; it is null when, at that time, no set-completion
        /// reward exists, or the reward has no options or no brag.
        /// </summary>
        private readonly Feed.Dto.BragInfoDto _setCompletionBrag;

        public ChefSecretCategoryCompletedPopupController(RewardModel rewardModel, IShowPopupCommand showPopupCommand, 
            IFeedpostSharingCommand feedpostSharingCommand, IChefResourcesPathResolver chefResourcesPathResolver, 
            IRewardsManager rewardsManager, IUiFactory uiFactory, IChefDisplayRewardPresenter[] rewardPresenters, 
            IChefFlyRewardsAnimationPresenter[] flyRewardsAnimationPresenters, IOverlayFactory overlayFactory, ChefSession chefSession, 
            IChefAnalytics chefAnalytics, AuthenticatedSession authenticatedSession)
            : base(feedpostSharingCommand, rewardsManager, showPopupCommand, rewardPresenters, flyRewardsAnimationPresenters, overlayFactory, authenticatedSession)
        {
            _rewardModel = rewardModel;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _uiFactory = uiFactory;
            _chefSession = chefSession;
            _chefAnalytics = chefAnalytics;
            // Only the first ChefCategorySetCompleted reward is looked at; the null-conditional
            // chain yields null instead of throwing when the list is empty or the reward lacks
            // options.
            _setCompletionBrag = rewardsManager.List(RewardEvent.ChefCategorySetCompleted).FirstOrDefault()?.Options?.Brag;
        }

        /// <summary>
        /// Example: when a set-completion brag was found it is shared; when none was found, the
        /// brag from the opening reward's options is used instead.
        /// </summary>
        protected override FeedpostModel FeedpostModel => Feedpost.FromBragInfo(_setCompletionBrag ?? _rewardModel?.Options.Brag);

        protected override IChefSecretCategoryCompletedPopup CreatePopupView()
        {
            return _uiFactory.Create<IChefSecretCategoryCompletedPopup>(_chefResourcesPathResolver.GetSecretCategoryCompletedPopupPath(_rewardModel.Options.ChefId));
        }

        protected override void OnContinueButtonClickedInternal()
        {
            base.OnContinueButtonClickedInternal();

            // Closing after the base call lets the base finish its continue handling first.
            Popup.DoClose(Monosyne.Unit.Nothing);
        }

        protected override System.IDisposable WrapShowPopupWithAnalytics()
        {
            SendChefFlowNotice(ChefFlowAction.Started);

            return new Monosyne.Utils.DisposableSource(() =>
            {
                SendChefFlowNotice(ChefFlowAction.Finished);
            });
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            SendChefFlowNotice(ChefFlowAction.ButtonClicked);
        }

        protected override bool IsCompletionPopupReward(RewardModel reward)
        {
            // Widens the base rule: a chef category completion reward counts as well, on top of
            // whatever the base accepts.
            return reward.IsChefCategoryCompletion() || base.IsCompletionPopupReward(reward);
        }

        private void SendChefFlowNotice(ChefFlowAction action)
        {
            // Read each time a notice is sent, so the category id reflects the session at that
            // moment.
            string extraData = $"categoryId: {_chefSession.Restaurant.LastCompletedCategory.Id}";

            _chefAnalytics.SendChefFlowNotice(_chefSession.Id, ChefFlow.CompletingCategory, action, extraData);
        }
    }
}
