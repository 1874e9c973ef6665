/*
 * Runs the passport popup as a multi-tab controller that ends with the player's chosen flag,
 * dauber, dauber colour and avatar frame. OnInitialize copies those values from the game session.
 * OnStart downloads the popup view, picks the Elite or Join Elite state, wires the view and
 * subscription events, opens the initial tab, shows the popup and then completes with the result.
 * While the popup is open, change events that reach HandleEvent update both the result and the
 * session models. OnStop unhooks each handler that OnStart attached and disposes the view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Passport.Analytics;
using BB.Features.Passport.DataProviders;
using BB.Features.Passport.Events;
using BB.Features.Passport.Popups.Inventory.Commands;
using BB.Features.Passport.Tabs;
using BB.Features.Passport.Tabs.Achievements;
using BB.Features.Passport.Tabs.UserInfo;
using BB.Features.Passport.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.UI.ShowingBehavior;
using Core;
using XLog;

namespace BB.Features.Passport.Controllers
{
    public class PassportController : MultiTabControllerWithResultBase<PassportTab, PassportController.Result>
    {
        /// <summary>
        /// InitialTab is the tab opened first in OnStart; a value of None makes
        /// GetControllerBuilder throw.
        /// </summary>
        public class Parameters
        {
            public PassportTab InitialTab;
        }

        /// <summary>
        /// OnInitialize fills this from the session and HandleEvent updates it, so it holds current
        /// values even when nothing is edited.
        /// </summary>
        public class Result
        {
            public string Flag;
            public int DauberId;
            public int DauberColorId;
            public int AvatarFrameId;
        }
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PassportController));

        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IControllerFactory _controllerFactory;
        private readonly IPassportDataProvider _passportDataProvider;
        private readonly IPassportAnalytics _passportAnalytics;
        private readonly IOpenInventoryCommand _openInventoryCommand;
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly Parameters _parameters;
        /// <summary>
        /// Maps each tab key to the controller type GetControllerBuilder creates. Only UserInfo and
        /// Achievements are present, so any other key except None throws KeyNotFoundException from
        /// the dictionary indexer.
        /// </summary>
        private static readonly Dictionary<PassportTab, Type> PassportTabControllerType =
            new Dictionary<PassportTab, Type>
            {
                [PassportTab.UserInfo] = typeof(UserInfoTabController),
                [PassportTab.Achievements] = typeof(AchievementsTabController)
            };

        /// <summary>
        /// Stays null until LoadViewAsync succeeds in OnStart; OnStop checks for null before
        /// unhooking handlers.
        /// </summary>
        private IPassportPopup _view;
        private Result _result;

        public PassportController(
            Parameters parameters,
            IOverlayFactory overlayFactory,
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IControllerFactory controllerFactory,
            IPassportDataProvider passportDataProvider,
            IPassportAnalytics passportAnalytics,
            IOpenInventoryCommand openInventoryCommand,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory) 
            : base(new PassportTabConfigurationsProvider())
        {
            _parameters = parameters;
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _controllerFactory = controllerFactory;
            _passportDataProvider = passportDataProvider;
            _passportAnalytics = passportAnalytics;
            _openInventoryCommand = openInventoryCommand;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            // The Elite facade is resolved once here, and its activation events later switch the
            // view between the Elite and Join Elite states.
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            var gameSession = _passportDataProvider.GameSession;
            var userInventory = gameSession.UserInventory;
            var userProfile = gameSession.UserProfile;

            // Starting from the current session values means items the user never changes are
            // still reported correctly when the popup closes.
            _result = new Result
            {
                DauberId = userInventory.DauberId,
                DauberColorId = userInventory.DauberColor,
                AvatarFrameId = userInventory.FrameId,
                Flag = userProfile.Flag
            };
        }

        protected override async void OnStart()
        {
            var viewResult = await LoadViewAsync();
            // A cancelled load, such as a failed download or a stop, cancels the controller before
            // any handler is attached; _view stays null, so OnStop has nothing to unhook.
            if (viewResult.IsCancelled)
            {
                Log.Error("Passport resources download failed.");
                Cancel();
                return;
            }

            _view = viewResult.Result;
            // Elite takes priority when it is active. Join Elite shows only when the authenticated
            // session supports it, and with neither the view keeps its default state.
            if (_eliteSubscriptionFacade.IsSubscriptionActive)
            {
                ShowElite();
            } 
            else if (_passportDataProvider.AuthenticatedSession.SupportsJoinElite)
            {
                ShowJoinElite();
            }
            // Handlers attach only after _view is set, because ShowElite and ShowJoinElite
            // dereference it.
            _view.UserInfoClicked += OnUserInfoClicked;
            _view.AchievementsClicked += OnAchievementsClicked;
            _view.InventoryClicked += OnInventoryClicked;
            _view.JoinEliteClicked += OnJoinEliteClicked;
            _eliteSubscriptionFacade.SubscriptionActivated += ShowElite;
            _eliteSubscriptionFacade.SubscriptionDeactivated += ShowJoinElite;

            await ActivateTabAsync(_parameters.InitialTab);
            
            // The controller may have been stopped while the tab was activating; cancelling here
            // keeps the popup from being shown.
            if (!IsControllerAlive)
            {
                Cancel();
                return;
            }

            _passportAnalytics.ReportOpenPassport();
            await _showPopupCommand.ShowPopupAsync(_view, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

            // Complete runs only after the awaited show call returns, and it hands back whatever
            // HandleEvent recorded in the meantime.
            Complete(_result);
        }
        
        protected override void OnStop()
        {
            if (_view != null)
            {
                _view.UserInfoClicked -= OnUserInfoClicked;
                _view.AchievementsClicked -= OnAchievementsClicked;
                _view.InventoryClicked -= OnInventoryClicked;
                _view.JoinEliteClicked -= OnJoinEliteClicked;
                _eliteSubscriptionFacade.SubscriptionActivated -= ShowElite;
                _eliteSubscriptionFacade.SubscriptionDeactivated -= ShowJoinElite;
                _view.Dispose();
            }
        }

        protected override void OnTabActivated(PassportTab tabKey)
        {
            // Keeps the tab selected in the view in step with the tab the base class activated.
            _view.PassportTab = tabKey;
        }

        protected override IControllerBuilder GetControllerBuilder(PassportTab tabKey, bool isInitial)
        {
            // None has no controller type, so a bad InitialTab or activation request fails here.
            if (tabKey == PassportTab.None)
            {
                throw new InvalidOperationException();
            }
            
            // Each tab controller shares the popup's view context and is given the view's content
            // node as its canvas.
            return _controllerFactory
                .CreateExByType<ControllerBase>(PassportTabControllerType[tabKey])
                .WithContext(ViewContext)
                .WithCanvas(_view.Content);
        }

        protected override void OnDisposeInternal()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Each case writes the new value into both the result and the session model in one
                // chained assignment, then returns true so the base handler is skipped.
                case DauberChangedEvent dauberChanged:
                    _result.DauberId = _passportDataProvider.UserInventory.DauberId = dauberChanged.DauberId;
                    _result.DauberColorId = _passportDataProvider.UserInventory.DauberColor = dauberChanged.DauberColorId;
                    return true;
                case FlagChangedEvent flagChanged:
                    _result.Flag = _passportDataProvider.UserProfile.Flag = flagChanged.Flag;
                    return true;
                case AvatarFrameChangedEvent avatarFrameChanged:
                    _result.AvatarFrameId = _passportDataProvider.UserInventory.FrameId = avatarFrameChanged.AvatarFrameId;
                    return true;
            }
            // Any other event falls through to the base class.
            return base.HandleEvent(e);
        }

        private void ShowElite()
        {
            _view.WithElite();
        }

        private void ShowJoinElite()
        {
            _view.WithJoinElite();
        }

        private async void OnJoinEliteClicked()
        {
            // The invisible overlay stays up until the trigger command finishes, and the using
            // block then disposes it.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.JoinElite, Communication.Authentication.LoginSource.Passport);
            }
        }

        /// <summary>
        /// The tab buttons use the same activation path as the initial tab.
        /// </summary>
        private async void OnUserInfoClicked()
        {
            await ActivateTabAsync(PassportTab.UserInfo);
        }

        private async void OnAchievementsClicked()
        {
            await ActivateTabAsync(PassportTab.Achievements);
        }

        private async void OnInventoryClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                // The inventory command gets a child view context, which is disposed once the
                // command completes, all under an invisible overlay.
                using (var popupViewContext = ViewContext.CreateChild())
                {
                    await _openInventoryCommand.ExecuteAsync(this, false, 0,  popupViewContext);
                }
            }
        }

        private async Task<OperationResult<IPassportPopup>> LoadViewAsync()
        {
            // The view context stays locked and a spinner stays shown for the whole download. Both
            // are released when the using blocks exit, whether the result is a success or a
            // cancellation.
            using (var lockedContext = await ViewContext.LockAsync(StopToken))
            {
                using (_overlayFactory.Show(lockedContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    return await _createResourceCommand.ExecuteAsync<IPassportPopup>(DownloadSettings.Default, StopToken);
                }
            }
        }
    }
}
