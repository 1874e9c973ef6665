/*
 * Runs the tier level-up popup for one reward. The reward's brag info becomes a feed post in the
 * constructor. The popup is created from the reward's chef id and shown through the show popup
 * command with chef showing behavior, between Started and Finished analytics notices. A continue
 * click sends a ButtonClicked notice, shares behind a spinner overlay when asked, and then closes
 * the popup. The controller completes after the show command returns.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp
{
    internal class ChefTierLevelUpPopupController : ControllerWithResultBase
    {
        private readonly RewardModel _rewardModel;
        private readonly FeedpostModel _feedpostModel;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ChefSession _chefSession;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly AuthenticatedSession _authenticatedSession;

        private IChefTierLevelUpPopup _popup;

        public ChefTierLevelUpPopupController(RewardModel rewardModel,
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            ChefSession chefSession,
            IFeedpostSharingCommand feedpostSharingCommand,
            IOverlayFactory overlayFactory,
            IChefAnalytics chefAnalytics,
            AuthenticatedSession authenticatedSession)
        {
            _rewardModel = rewardModel;
            // Options must be non-null here, because its Brag is read directly in the constructor.
            _feedpostModel = Feedpost.FromBragInfo(_rewardModel.Options.Brag);
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _showPopupCommand = showPopupCommand;
            _chefSession = chefSession;
            _feedpostSharingCommand = feedpostSharingCommand;
            _overlayFactory = overlayFactory;
            _chefAnalytics = chefAnalytics;
            _authenticatedSession = authenticatedSession;
        }

        protected override void OnInitialize()
        {
            // The path uses the reward's ChefId, the same id the download command uses to fetch
            // this popup's resources.
            _popup = _uiFactory.Create<IChefTierLevelUpPopup>(
                _chefResourcesPathResolver.GetTierLevelUpPopupPath(_rewardModel.Options.ChefId));
        }

        protected override async void OnStart()
        {
            // The handler is attached before the popup is shown, so a click during the show is
            // handled. OnStop detaches it.
            _popup.ContinueButtonClicked += OnContinueButtonClicked;

            // Sharing needs both session support and a non-empty post. A reward without brag info
            // gives an empty post, so the checkbox is hidden even when the session supports
            // sharing.
            bool sharingEnabled = _authenticatedSession.SupportsSharing && !_feedpostModel.IsEmpty;
            // The reward's ItemId is used as the tier id that picks the popup's tier state.
            _popup.Setup(tierId: _rewardModel.ItemId, isShareSupported: sharingEnabled);

            // The Finished notice is sent when this using block disposes: after the show command
            // returns, or when it throws.
            using (WrapFlowWithAnalytics())
            {
                // StopToken is passed, so stopping the controller cancels showing the popup.
                await _showPopupCommand.ShowPopupAsync(_popup,
                    ViewContext,
                    StopToken,
                    new ChefGenericShowingBehavior(_popup.ShowAsync, _popup.HideAsync)
                    {
                        ShowOptions = ShowingBehaviorOptions.UiMask,
                        HideOptions = ShowingBehaviorOptions.DisableClick,
                    });
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop() => _popup.ContinueButtonClicked -= OnContinueButtonClicked;

        protected override void OnDispose() => _popup.Dispose();

        /// <summary>
        /// Event handler: sharing runs only when the checkbox was checked, and the spinner overlay
        /// stays until the sharing command finishes.
        /// </summary>
        private async void OnContinueButtonClicked(bool needToShare)
        {
            SendChefFlowNotice(ChefFlowAction.ButtonClicked);

            if (needToShare)
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    await _feedpostSharingCommand.ExecuteAsync(this, _feedpostModel);
                }
            }

            // The popup closes whether or not sharing was chosen.
            _popup.DoClose(Unit.Nothing);
        }

        private IDisposable WrapFlowWithAnalytics()
        {
            SendChefFlowNotice(ChefFlowAction.Started);

            // The disposable sends the Finished notice when it is disposed, which pairs it with
            // the Started notice above.
            return new Monosyne.Utils.DisposableSource(() => SendChefFlowNotice(ChefFlowAction.Finished));
        }
        
        /// <summary>
        /// The notice detail uses the session's current UserTier id, not the reward's ItemId.
        /// </summary>
        private void SendChefFlowNotice(ChefFlowAction action) =>
            _chefAnalytics.SendChefFlowNotice(_chefSession.Id, ChefFlow.UnlockingNextTier, action,
                $"tierId: {_chefSession.UserTier.Id}");
    }
}
