/*
 * Cook-off round-completed popup built on the shared completion popup flow. It creates the view
 * from a path for the model's chef and takes the feed post from the model. It reports Started,
 * ButtonClicked and Finished under CompletingCookOffChallenge, tagged with the round. After the
 * base hides the popup, this controller closes it.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.CookingFlow.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Rewards;
using Monosyne;
using Monosyne.Utils;


namespace BB.Features.Chef.Popup.Main.CookingFlow.CookOffChallenge.RoundCompleted
{
    internal class ChefRoundCompletedPopupController : ChefCompletionPopupControllerBase<IChefRoundCompletedPopup>
    {
        private readonly RestaurantCompletedModel _model;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ChefSession _chefSession;
        private readonly IChefAnalytics _chefAnalytics;

        /// <summary>
        /// Read by the base class both to decide whether to hide the share button and as the post
        /// to share.
        /// </summary>
        protected override FeedpostModel FeedpostModel => _model.FeedpostModel;

        public ChefRoundCompletedPopupController(RestaurantCompletedModel model,
            IShowPopupCommand showPopupCommand,
            IFeedpostSharingCommand feedpostSharingCommand,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IRewardsManager rewardsManager,
            IUiFactory uiFactory,
            IChefDisplayRewardPresenter[] rewardPresenters,
            IChefFlyRewardsAnimationPresenter[] flyRewardsAnimationPresenters,
            IOverlayFactory overlayFactory,
            ChefSession chefSession,
            IChefAnalytics chefAnalytics,
            AuthenticatedSession authenticatedSession) : base(feedpostSharingCommand,
            rewardsManager,
            showPopupCommand,
            rewardPresenters,
            flyRewardsAnimationPresenters,
            overlayFactory,
            authenticatedSession)
        {
            _model = model;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _uiFactory = uiFactory;
            _chefSession = chefSession;
            _chefAnalytics = chefAnalytics;
        }

        protected override IChefRoundCompletedPopup CreatePopupView()
        {
            // The path is resolved from the model's ChefId rather than from the session id.
            return _uiFactory.Create<IChefRoundCompletedPopup>(
                _chefResourcesPathResolver.GetRoundCompletedPopupPath(_model.ChefId),
                true);
        }

        protected override void OnContinueButtonClickedInternal()
        {
            base.OnContinueButtonClickedInternal();
            // Reached only when the stop token was not cancelled, after the base has hidden the
            // popup.
            Popup.DoClose(Unit.Nothing);
        }

        protected override void OnStart()
        {
            // The model is set on the view before base.OnStart fills the reward presenters and
            // shows the popup.
            Popup.SetModel(_model);
            base.OnStart();
        }

        protected override IDisposable WrapShowPopupWithAnalytics()
        {
            // Started is sent when the scope opens; Finished is sent when the base disposes it
            // after ShowPopupAsync returns.
            SendChefFlowNotice(ChefFlowAction.Started);

            return new DisposableSource(() => SendChefFlowNotice(ChefFlowAction.Finished));
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            SendChefFlowNotice(ChefFlowAction.ButtonClicked);
        }

        private void SendChefFlowNotice(ChefFlowAction action)
        {
            _chefAnalytics.SendChefFlowNotice(
                _chefSession.Id,
                ChefFlow.CompletingCookOffChallenge,
                action,
                $"round: {_model.Round}");
        }
    }
}
