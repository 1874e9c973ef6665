/*
 * Shows the overlay that follows completing a chef category, and hands out its rewards.
 * OnInitialize builds the view from a path for the session's chef and gives the fly-reward
 * presenters the category-completed rewards. OnStart fills the display presenters, configures the
 * view with the last completed category and whether sharing is possible, adds the view to the
 * canvas and shows it. A claim click plays each fly animation in priority order under an invisible
 * overlay, hides the view, optionally shares the feed post and completes with Unit.Nothing.
 * Started, ButtonClicked and Finished analytics notices bracket this flow.
 */
using System;
using System.Linq;

using Core;

using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Dto;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;

using Monosyne;


namespace BB.Features.Chef.Popup.Main.CookingFlow.Category.Completed
{
    internal class ChefCategoryCompletedOverlayController : ControllerWithResultBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IChefFlyRewardsAnimationPresenter[] _flyRewardsAnimationPresenters;
        private readonly IChefDisplayRewardPresenter[] _rewardPresenters;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly AuthenticatedSession _authenticatedSession;

        private readonly RewardModel[] _rewards;
        private readonly RewardModel _setCompletionReward;

        private IChefCategoryCompletedOverlayView _view;
        private FeedpostModel _feedpostModel;
        private CategoryModel _lastCompletedCategory;

        public ChefCategoryCompletedOverlayController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefPathResolver,
            IRewardsManager rewardsManager,
            ChefSession chefSession,
            IFeedpostSharingCommand feedpostSharingCommand,
            IChefFlyRewardsAnimationPresenter[] flyRewardsAnimationPresenters,
            IChefDisplayRewardPresenter[] rewardPresenters,
            IOverlayFactory overlayFactory,
            IChefAnalytics chefAnalytics,
            AuthenticatedSession authenticatedSession)
        {
            _uiFactory = uiFactory;
            _chefPathResolver = chefPathResolver;
            _chefSession = chefSession;
            _feedpostSharingCommand = feedpostSharingCommand;
            // Sorted ascending by Priority, so the claim animations run from the lowest Priority
            // value to the highest.
            _flyRewardsAnimationPresenters = flyRewardsAnimationPresenters
                .OrderBy(p => p.Priority)
                .ToArray();
            _rewardPresenters = rewardPresenters;
            _overlayFactory = overlayFactory;
            _chefAnalytics = chefAnalytics;
            _authenticatedSession = authenticatedSession;

            // Read once, at construction; the fly animations and the display presenters both work
            // from this same snapshot.
            _rewards = rewardsManager
                .List(RewardEvent.ChefCategoryCompleted)
                .ToArray();

            // Only the first set-completed reward is kept, or null if there is none; its brag
            // takes precedence when the feed post is built.
            _setCompletionReward = rewardsManager
                .List(RewardEvent.ChefCategorySetCompleted)
                .FirstOrDefault();
        }

        protected override void OnInitialize()
        {
            var viewPath = _chefPathResolver.GetCategoryCompleteOverlayPath(_chefSession.Id);
            _view = _uiFactory.Create<IChefCategoryCompletedOverlayView>(viewPath, true);

            // Presenters receive the rewards here, before OnStart, so they are ready by the time a
            // claim click can arrive.
            _flyRewardsAnimationPresenters
                .ForEach(p => p.Initialize(_rewards));
        }

        protected override async void OnStart()
        {
            _rewardPresenters
                .ForEach(
                    p =>
                    {
                        p.SetupView(_view.Content);
                        p.SetData(_rewards);
                    });

            // Must be assigned before any SendChefFlowNotice call, because the notice payload
            // dereferences this category's Id.
            _lastCompletedCategory = _chefSession.Restaurant.LastCompletedCategory;
            _feedpostModel = GetFeedpostModel();
            // The sharing checkbox is enabled only for a non-empty feed post, and GetFeedpostModel
            // returns Empty whenever the session cannot share.
            _view.Configure(_lastCompletedCategory, !_feedpostModel.IsEmpty);
            Canvas.AddChild(_view);

            // Subscribed after the view is configured and on the canvas, and unsubscribed in
            // OnStop.
            _view.ClaimWithSharingClicked += OnClaimClicked;

            SendChefFlowNotice(ChefFlowAction.Started);

            await _view.ShowAsync();
        }

        protected override void OnStop()
        {
            _view.ClaimWithSharingClicked -= OnClaimClicked;

            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _flyRewardsAnimationPresenters
                .ForEach(p => p.Dispose());

            _view.Dispose();
        }

        private async void OnClaimClicked(bool withShare)
        {
            SendChefFlowNotice(ChefFlowAction.ButtonClicked);

            // The overlay is disposed when this block ends, so it covers every fly animation and
            // the hide but not the sharing step.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                // Animations are awaited one at a time in the sorted order, and each one receives
                // the controller's StopToken.
                foreach (var presenter in _flyRewardsAnimationPresenters)
                {
                    await presenter.AnimateAsync(_view.Content, ViewContext, StopToken);
                }

                await _view.HideAsync();
            }

            // withShare is already false unless the view had sharing enabled and its checkbox was
            // ticked.
            if (withShare)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, _feedpostModel);
            }

            SendChefFlowNotice(ChefFlowAction.Finished);

            // The result is completed only after animations, hiding and any sharing have finished.
            Complete(Unit.Nothing);
        }

        private FeedpostModel GetFeedpostModel()
        {
            // The set-completion reward's brag wins. If that reward, its Options or its Brag is
            // null, the first category reward carrying a brag is used instead. For example, a set
            // reward with null Options plus category rewards [no brag, brag B] gives B.
            var brag = _setCompletionReward?.Options?.Brag
                       ?? GetCategoryCompletionBrag();

            // The brag is looked up first, but it is used only when the session supports sharing.
            if (!_authenticatedSession.SupportsSharing)
            {
                return FeedpostModel.Empty;
            }

            return Feedpost.FromBragInfo(brag);
        }

        private BragInfoDto GetCategoryCompletionBrag()
        {
            // Returns null when no reward has Options with a non-null Brag, including when
            // _rewards is empty.
            return _rewards
                .FirstOrDefault(r => r.Options?.Brag != null)?.Options?.Brag;
        }

        private void SendChefFlowNotice(ChefFlowAction action)
        {
            // The category id in the payload ties every notice of this flow to one category.
            _chefAnalytics.SendChefFlowNotice(
                _chefSession.Id,
                ChefFlow.CompletingCategory,
                action,
                $"categoryId: {_lastCompletedCategory.Id}");
        }
    }
}
