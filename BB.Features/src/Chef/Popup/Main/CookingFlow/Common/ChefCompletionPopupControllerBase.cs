/*
 * Shared flow for chef completion popups, where each subclass supplies the view, the feed post and
 * the analytics. The constructor snapshots every reward accepted by IsCompletionPopupReward.
 * OnInitialize creates the view and gives the fly presenters the chef-completion subset of that
 * snapshot. OnStart wires the continue button, hides the share button when needed, fills the
 * display presenters and shows the popup inside the subclass's analytics scope. Continue plays the
 * fly animations under an invisible overlay, claims the rewards, optionally shares, hides the
 * popup unless stopped and then calls the subclass hook.
 */
using System.Linq;
using System.Threading.Tasks;

using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Core;
using Monosyne;


namespace BB.Features.Chef.Popup.Main.CookingFlow.Common
{
    internal abstract class ChefCompletionPopupControllerBase<TPopupView>
        : ControllerWithResultBase
        where TPopupView : IChefCompletionPopup
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IChefDisplayRewardPresenter[] _rewardPresenters;
        private readonly IOverlayFactory _overlayFactory;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly IChefFlyRewardsAnimationPresenter[] _flyRewardsAnimationPresenters;
        /// <summary>
        /// Filled in the base constructor through a virtual call, which runs before the subclass
        /// constructor body; an override of IsCompletionPopupReward must not rely on subclass
        /// fields.
        /// </summary>
        private readonly RewardModel[] _rewards;
        private readonly IRewardsManager _rewardsManager;

        protected abstract FeedpostModel FeedpostModel { get; }

        protected abstract TPopupView CreatePopupView();

        /// <summary>
        /// The returned disposable is disposed once ShowPopupAsync completes, so it brackets the
        /// whole time the popup is shown.
        /// </summary>
        protected abstract System.IDisposable WrapShowPopupWithAnalytics();
        protected abstract void SendContinueButtonClickedAnalytics();

        protected ChefCompletionPopupControllerBase(
            IFeedpostSharingCommand feedpostSharingCommand,
            IRewardsManager rewardsManager,
            IShowPopupCommand showPopupCommand,
            IChefDisplayRewardPresenter[] rewardPresenters,
            IChefFlyRewardsAnimationPresenter[] flyRewardsAnimationPresenters,
            IOverlayFactory overlayFactory,
            AuthenticatedSession authenticatedSession)
        {
            _feedpostSharingCommand = feedpostSharingCommand;
            _rewardsManager = rewardsManager;
            _showPopupCommand = showPopupCommand;
            _rewardPresenters = rewardPresenters;
            _overlayFactory = overlayFactory;
            _authenticatedSession = authenticatedSession;
            _flyRewardsAnimationPresenters = flyRewardsAnimationPresenters;
            _rewards = rewardsManager.List()
                .Where(IsCompletionPopupReward)
                .ToArray();
        }

        protected TPopupView Popup { get; private set; }

        protected override void OnInitialize()
        {
            Popup = CreatePopupView();

            // With the default filter this is the whole of _rewards; it becomes narrower only when
            // a subclass widens IsCompletionPopupReward.
            var flyRewards = _rewards
                .Where(r => r.IsAnyChefCompletion())
                .ToArray();

            _flyRewardsAnimationPresenters
                .ForEach(p => p.Initialize(flyRewards));
        }

        protected override async void OnStart()
        {
            Popup.ContinueButtonClicked += OnContinueButtonClicked;

            // This reads FeedpostModel, so a subclass must have it available before base.OnStart
            // runs.
            SetShareButtonState();

            _rewardPresenters.ForEach(
                p =>
                {
                    p.SetupView(Popup.Content);
                    p.SetData(_rewards);
                });

            using (WrapShowPopupWithAnalytics())
            {
                // The popup's own ShowAsync and HideAsync are passed as the showing behavior used
                // by the command.
                await _showPopupCommand.ShowPopupAsync(Popup, ViewContext, StopToken, new ChefGenericShowingBehavior(Popup.ShowAsync, Popup.HideAsync));
            }
        }

        protected override void OnStop()
        {
            Popup.ContinueButtonClicked -= OnContinueButtonClicked;
        }

        protected override void OnDispose()
        {
            _flyRewardsAnimationPresenters
                .ForEach(p => p.Dispose());

            Popup.Dispose();
        }

        /// <summary>
        /// Hook that runs last, after the popup has been hidden; the default does nothing.
        /// </summary>
        protected virtual void OnContinueButtonClickedInternal()
        {
        }

        protected virtual bool IsCompletionPopupReward(RewardModel reward)
        {
            return reward.IsAnyChefCompletion();
        }

        private async Task ProcessSharingAsync(bool needToShare)
        {
            if (needToShare)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, FeedpostModel);
            }
        }

        private async void OnContinueButtonClicked(bool needToShare)
        {
            SendContinueButtonClickedAnalytics();

            // Captured once, so every await and the later cancellation check use the same token.
            var stopToken = StopToken;

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                foreach (var presenter in _flyRewardsAnimationPresenters)
                {
                    await presenter.AnimateAsync(Popup.Content, ViewContext, stopToken);
                }

                // The rewards are listed again at claim time rather than taken from the
                // constructor snapshot, so this claims whatever completion rewards the manager
                // holds now.
                _rewardsManager.ClaimRewards(
                    _rewardsManager
                        .List()
                        .Where(IsCompletionPopupReward)
                        .ToArray());

                // Unlike the hide, sharing happens inside the overlay scope.
                await ProcessSharingAsync(needToShare);

                // If the controller was stopped during the animations or sharing, the hide and the
                // hook are skipped; the using block still disposes the overlay.
                if (stopToken.IsCancellationRequested)
                {
                    return;
                }

                await Popup.HideAsync();
            }

            OnContinueButtonClickedInternal();
        }

        private void SetShareButtonState()
        {
            // The share button is hidden when the session cannot share or the feed post is empty;
            // otherwise it is left unchanged.
            if (!_authenticatedSession.SupportsSharing || FeedpostModel.IsEmpty)
            {
                Popup.HideShareButton();
            }
        }
    }
}
