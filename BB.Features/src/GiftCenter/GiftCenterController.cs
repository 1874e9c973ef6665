/*
 * Runs the gift center screen as a two-tab controller that switches between an inbox tab and a
 * send/request tab. OnInitialize creates the view and picks the initial tab from the opening
 * parameters. OnStart then shows the view and completes with _controllerResult once the view is
 * closed. Tab child controllers are built on demand in GetControllerBuilder. Incoming events
 * either switch tabs through ChangeTab or cancel the view and record the result to report.
 * _navigateToSendGiftTabEvent carries filter choices from the builder or an event into
 * OnTabActivated, which applies them to the send-gifts controller that the builder captured.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Events;
using BB.Features.FeatureFlags;
using BB.Features.GiftCenter.Events;
using BB.Features.GiftCenter.InboxGifts;
using BB.Features.GiftCenter.Tutorial.Commands;
using BB.Features.GiftCenter.Utils;
using BB.Features.GiftCenter.Views;
using BB.Features.Models.Rewards;
using Core.Threading;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using XLog;

namespace BB.Features.GiftCenter
{
    public class GiftCenterController : MultiTabControllerWithResultBase<GiftCenterTab, GiftCenterResult>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("GiftCenterController");
        private readonly IUiFactory _uiFactory;
        private readonly IControllerFactory _controllerFactory;
        private readonly GiftCenterOpeningParameters _openingParameters;
        private readonly IShowGiftCenterTutorialCommand _showGiftCenterTutorialCommand;
        private readonly IOverlayFactory _overlayFactory;

        /// <summary>
        /// Set only by the Set callback in GetControllerBuilder, so OnTabActivated for the send tab
        /// relies on that builder having run first.
        /// </summary>
        private SendGiftsController _sendGiftsController;
        private IGiftCenterView _giftCenter;
        /// <summary>
        /// Holds the filters to apply the next time the send/request tab is activated; the Default
        /// value makes OnTabActivated skip ApplyFilters and only load friends.
        /// </summary>
        private ToSendRequestTabEvent _navigateToSendGiftTabEvent = ToSendRequestTabEvent.Default;
        /// <summary>
        /// The value passed to Complete once the view closes; event handlers overwrite it just
        /// before cancelling the view, and it stays Completed if nothing does.
        /// </summary>
        private GiftCenterResult _controllerResult = GiftCenterResult.Completed;

#pragma warning disable CS0649
        public GiftCenterController(IUiFactory uiFactory, IControllerFactory controllerFactory, GiftCenterOpeningParameters openingParameters,
            IShowGiftCenterTutorialCommand showGiftCenterTutorialCommand,
            IOverlayFactory overlayFactory) : base(new GiftCenterTabConfigurationProvider())
        {
            _uiFactory = uiFactory;
            _controllerFactory = controllerFactory;
            _openingParameters = openingParameters;
            _showGiftCenterTutorialCommand = showGiftCenterTutorialCommand;
            _overlayFactory = overlayFactory;
        }


        protected override void OnInitialize()
        {
            _giftCenter = _uiFactory.Create<IGiftCenterView>();

            // Gift-item-only rewards take precedence over the requested tab, so the view is
            // restricted to sending and requesting even if the Inbox tab was asked for.
            if (_openingParameters.RewardType.IsOnlyGiftItem())
            {
                _giftCenter.SendRequestOnly();
            }
            else if (_openingParameters.GiftCenterTab == GiftCenterTab.SendRequestGift)
            {
                _giftCenter.ShowSendRequest();
            }

            ActivateInitialTab(_openingParameters.GiftCenterTab);
        }

        protected override async void OnStart()
        {
            _giftCenter.OnBackClick += OnOnBackClick;
            _giftCenter.OnInfoClicked += OnInfoClicked;

            GiftCenterShowingBehavior showingBehavior = new GiftCenterShowingBehavior(_giftCenter);
            // Awaits the whole lifetime of the shown view; the code below runs only after it has
            // been closed, for example by one of the Cancel calls in HandleEvent.
            await ViewContext.ShowAsync(_giftCenter, StopToken, showingBehavior);

            Complete(_controllerResult);
        }

        protected override void OnStop()
        {
            _giftCenter.OnBackClick -= OnOnBackClick;
            _giftCenter.OnInfoClicked -= OnInfoClicked;
        }

        protected override void OnDisposeInternal()
        {
            _giftCenter.Dispose();
        }

        protected override IControllerBuilder GetControllerBuilder(GiftCenterTab tabKey, bool isInitial)
        {
            switch (tabKey)
            {
                case GiftCenterTab.Inbox:
                    InboxController.Parameters inboxParams = new InboxController.Parameters(
                        _giftCenter.AnimationLayer, 
                        _openingParameters.GiftCenterOpeningTime);
                    return _controllerFactory.CreateEx<InboxController, InboxController.Parameters>(inboxParams).WithContext(ViewContext).WithCanvas(_giftCenter.InboxCanvas);
                case GiftCenterTab.SendRequestGift:
                    // When the center was opened directly on this tab, the opening message type,
                    // reward type and item are stashed here so that OnTabActivated applies them
                    // instead of the defaults used below.
                    if (_openingParameters.GiftCenterTab == GiftCenterTab.SendRequestGift)
                    {
                        _navigateToSendGiftTabEvent = new ToSendRequestTabEvent(
                            _openingParameters.MessageType, 
                            _openingParameters.RewardType, 
                            _openingParameters.GiftableItem);
                    }

                    // The child always starts with Gift, Credits and WhoPlay; any other filter
                    // reaches it later through ApplyFilters.
                    SendGiftsController.Parameters send = new SendGiftsController.Parameters(
                        (int)_openingParameters.CollectionGiftLimit, 
                        MessageType.Gift, 
                        RewardType.Credits, 
                        GiftCenterFriendsFilter.WhoPlay, 
                        _openingParameters.PreselectedUserId,
                        _openingParameters.SelectFriendsAtStart,
                        _openingParameters.ShowGiftItemWithoutFrame);
                    return _controllerFactory.CreateEx<SendGiftsController, SendGiftsController.Parameters>(send)
                        .WithContext(ViewContext)
                        .WithCanvas(_giftCenter.FriendsCanvas)
                        .Set(InitializeSendGiftsController);
            }

            // Reached for any tab value that has no case above.
            throw new ArgumentOutOfRangeException(nameof(tabKey), tabKey, null);
        }

        /// <summary>
        /// Returning true stops the event here. City loading, postcard and city ticket events
        /// return false after closing the view, so they are still passed on.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is ToSendRequestTabEvent toSendRequestTabEvent)
            {
                _navigateToSendGiftTabEvent = toSendRequestTabEvent;
                ChangeTab(GiftCenterTab.SendRequestGift);
                return true;
            }

            if (e is ToInboxTabEvent)
            {
                ChangeTab(GiftCenterTab.Inbox);
                return true;
            }

            if (e is GiftCenterErrorOccurredEvent errorOccurredEvent)
            {
                _giftCenter.Cancel();

                Log.Warn($"Close gift center by error: `{errorOccurredEvent.Error}`");

                // Other error values keep whatever result was already recorded, which is Completed
                // unless an earlier event changed it.
                if (errorOccurredEvent.Error == GiftCenterError.NoPermissions)
                {
                    _controllerResult = GiftCenterResult.NoSocialNetworkPermissions;
                }
                else if (errorOccurredEvent.Error == GiftCenterError.RequestFriendsFailed)
                {
                    _controllerResult = GiftCenterResult.Completed;
                }

                return true;
            }

            if (e is GiftSendedEvent giftSendedEvent)
            {
                // Only a gift-item-only reward closes the center with GiftSent; sends of other
                // reward types are consumed and leave the screen open.
                if (giftSendedEvent.Reward.IsOnlyGiftItem())
                {
                    _giftCenter.Cancel();
                    _controllerResult = GiftCenterResult.GiftSent;
                }

                return true;
            }


            if (e is Features.City.Events.LoadCityAsyncEvent)
            {
                _giftCenter.Cancel();
                _controllerResult = GiftCenterResult.CityLoadingStarted;
                return false;
            }

            if (e is Features.Events.IShowCityPostcardEvent || e is Features.CityTickets.Events.CityTicketEvent)
            {
                _giftCenter.Cancel();
                return false;
            }

            // Closes the view without touching _controllerResult, so the earlier or default result
            // is reported.
            if (e is ForceCloseGiftCenterEvent)
            {
                _giftCenter.Cancel();
                return true;
            }
            
            return base.HandleEvent(e);
        }

        protected override void OnTabActivated(GiftCenterTab tabKey)
        {
            switch (tabKey)
            {
                case GiftCenterTab.Inbox:
                    break;
                case GiftCenterTab.SendRequestGift:
                    // For example, a ToSendRequestTabEvent carrying Request and Powerups sets
                    // those filters before friends load; with the Default event, the child keeps
                    // its current filters.
                    if (!_navigateToSendGiftTabEvent.ToDefault)
                    {
                        _sendGiftsController.ApplyFilters(
                            _navigateToSendGiftTabEvent.MessageType,
                            _navigateToSendGiftTabEvent.RewardType,
                            GiftCenterFriendsFilter.WhoPlay, 
                            _navigateToSendGiftTabEvent.GiftableItem);
                    }
                    _sendGiftsController.LoadFriends();
                    break;
            }
        }

        /// <summary>
        /// Fire-and-forget tab switch. The invisible overlay blocks input until both the tab
        /// activation and the view transition finish, and it is removed by the using block even if
        /// they throw.
        /// </summary>
        private async void ChangeTab(GiftCenterTab giftTab)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await ActivateTabAsync(giftTab);

                if (IsControllerAlive) // after initialization activate tab can change controller inner state
                {
                    try
                    {
                        // Cancellation from StopToken is swallowed because the controller is
                        // stopping anyway; other exceptions are not caught here.
                        await TransitionToAsync(giftTab).WithFastCancellation(StopToken);
                    }
                    catch (OperationCanceledException)
                    { }
                }
            }
        }

        /// <summary>
        /// The back button always returns to the inbox tab, whichever tab is showing.
        /// </summary>
        private void OnOnBackClick()
        {
            ChangeTab(GiftCenterTab.Inbox);
        }

        private async void OnInfoClicked()
        {
            await _showGiftCenterTutorialCommand.ExecuteAsync(ViewContext, StopToken);
        }

        private Task TransitionToAsync([NotNull] GiftCenterTab tab)
        {
            switch (tab)
            {
                case GiftCenterTab.Inbox:
                    return _giftCenter.TransitionToInboxAsync();
                case GiftCenterTab.SendRequestGift:
                    return _giftCenter.TransitionToSendRequestAsync();
                default:
                    // Any tab other than the two known ones switches without a view animation.
                    return TaskUtils.CompletedTask;
            }
        }

        private void InitializeSendGiftsController(SendGiftsController controller)
        {
            _sendGiftsController = controller;
        }
    }
}
