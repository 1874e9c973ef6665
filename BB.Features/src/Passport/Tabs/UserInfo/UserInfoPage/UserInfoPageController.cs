/*
 * Runs the user-info page of the passport: it reads profile, inventory, game and session data from
 * the passport data provider, builds the page view with child avatar, flag and dauber views, and
 * reacts to clicks and change events. OnInitialize must run first because it creates every view
 * the later steps touch; OnStart then subscribes to the view's click events and adds the view to
 * the canvas, OnStop undoes both, and OnDispose disposes the views. The controller owns the child
 * views it creates and disposes the previous one whenever it replaces it, while the page view only
 * detaches the old one from its placeholder. Clicks open child controllers for country, dauber and
 * avatar-frame selection, and the matching change events update the page in place.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.FeaturedSystem;
using BB.Features.Passport.Common;
using BB.Features.Passport.DataProviders;
using BB.Features.Passport.Elements.Daubers;
using BB.Features.Passport.Elements.Flags;
using BB.Features.Passport.Events;
using BB.Features.Passport.Popups.AvatarFrames;
using BB.Features.Passport.Popups.Country;
using BB.Features.Passport.Popups.Daubers;
using BB.Features.Passport.Tabs.UserInfo.UserInfoPage.ExperienceTooltip;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.Passport.Tabs.UserInfo.UserInfoPage
{
    public class UserInfoPageController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(UserInfoPageController));
        
        private readonly IUiFactory _uiFactory;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IFlagViewFactory _flagViewFactory;
        private readonly IDauberViewFactory _dauberViewFactory;
        private readonly IPassportDataProvider _passportDataProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IStampsRepository _stampsRepository;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;

        private IUserInfoPageView _view;
        private IExperienceTooltipView _experienceTooltipView;

        /// <summary>
        /// Current child views; the Create helpers and the flag change handler replace them and
        /// dispose the one they replace.
        /// </summary>
        private IUserAvatarView _userAvatarView;
        private IFlagView _flagView;
        private IDauberView _dauberView;

        public UserInfoPageController(IUiFactory uiFactory, IUserAvatarViewFactory userAvatarViewFactory, IUserAvatarViewModelFactory userAvatarViewModelFactory, IFlagViewFactory flagViewFactory, IDauberViewFactory dauberViewFactory, IPassportDataProvider passportDataProvider, ICreateControllerCommand createControllerCommand, IOverlayFactory overlayFactory, IStampsRepository stampsRepository, ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand)
        {
            _uiFactory = uiFactory;
            _userAvatarViewFactory = userAvatarViewFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _flagViewFactory = flagViewFactory;
            _dauberViewFactory = dauberViewFactory;
            _passportDataProvider = passportDataProvider;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
            _stampsRepository = stampsRepository;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
        }

        protected override void OnInitialize()
        {
            // The flag code is lowercased here and in HandleFlagChangedEvent, so both paths ask
            // the factory for the same key.
            _flagView = _flagViewFactory.Create(_passportDataProvider.UserProfile.Flag.ToLowerInvariant());
            // The tooltip is built up front and only shown on info-button clicks; it gets the same
            // experience pair as the page's progress bar.
            _experienceTooltipView = _uiFactory.Create<IExperienceTooltipView>(true)
                .WithExperience(_passportDataProvider.UserInventory.LevelExperience, _passportDataProvider.UserInventory.LevelInfo.RequiredExperience);

            // WithAvatar and WithDauber take callbacks rather than views: the page calls them with
            // its placeholder sizes, and the callbacks store the created views in _userAvatarView
            // and _dauberView, which OnDispose relies on being set.
            _view = _uiFactory.Create<IUserInfoPageView>(true)
                .WithAvatar(CreateUserAvatarView)
                .WithName(_passportDataProvider.UserProfile.UserName.CutAndAddDotsIfNeeded(9))
                .WithFlag(_flagView)
                .WithDauber(s => CreateDauberView(_passportDataProvider.UserInventory.DauberId, _passportDataProvider.UserInventory.DauberColor, s))
                .WithLevel(_passportDataProvider.UserInventory.LevelInfo.Level)
                .WithExperience(_passportDataProvider.UserInventory.LevelExperience, _passportDataProvider.UserInventory.LevelInfo.RequiredExperience)
                .WithStars(_passportDataProvider.GameInfo.TotalStars)
                .WithStamps(_stampsRepository.List().Count)
                .WithTotalBingos(_passportDataProvider.GameInfo.TotalBingos)
                .WithAchievments(_passportDataProvider.GameInfo.Achievements.Count)
                .WithDailyCoins(_passportDataProvider.GameSession.DailyBonus.Coins)
                .WithDailyCredits(_passportDataProvider.GameSession.DailyBonus.Credits)
                .WithCardsPlayed(_passportDataProvider.GameInfo.CardsPlayed)
                .WithMemberSince(_passportDataProvider.UserInventory.DateCreated);

            // The join-with-Facebook button starts hidden in the view and is shown only when the
            // authenticated session supports Facebook login.
            if (_passportDataProvider.AuthenticatedSession.SupportsLogin.WithFacebook())
            {
                _view.WithJoinFacebook();
            }
        }
        
        protected override void OnStart()
        {
            // Handlers are attached here and detached in OnStop, so a stopped page does not react
            // to clicks.
            _view.FlagClicked += OnFlagClicked;
            _view.DauberClicked += OnDauberClicked;
            _view.AvatarClicked += OnAvatarClicked;
            _view.ExperienceInfoClicked += OnExperienceInfoClicked;
            _view.JoinFacebookClicked += OnJoinFacebookClicked;
            
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
            
            _view.FlagClicked -= OnFlagClicked;
            _view.DauberClicked -= OnDauberClicked;
            _view.AvatarClicked -= OnAvatarClicked;
            _view.ExperienceInfoClicked -= OnExperienceInfoClicked;
            _view.JoinFacebookClicked -= OnJoinFacebookClicked;
        }

        protected override void OnDispose()
        {
            // Disposes all five views; the avatar and dauber views exist only once OnInitialize
            // has run, because they are created through the page's callbacks.
            _view.Dispose();
            _experienceTooltipView.Dispose();
            _userAvatarView.Dispose();
            _flagView.Dispose();
            _dauberView.Dispose();
        }
        
        /// <summary>
        /// Handles three change events, then always forwards the event to the base class and
        /// returns its result; any other event goes to the base untouched.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case FlagChangedEvent flagChangedEvent:
                    HandleFlagChangedEvent(flagChangedEvent);
                    break;
                
                case AvatarFrameChangedEvent avatarFrameChangedEvent:
                    HandleAvatarFrameChangedEvent(avatarFrameChangedEvent);
                    break;
                
                case DauberChangedEvent dauberChangedEvent:
                    HandleDauberChangedEvent(dauberChangedEvent);
                    break;
            }
            
            return base.HandleEvent(e);
        }

        private void HandleDauberChangedEvent(DauberChangedEvent dauberChangedEvent)
        {
            // Uses the dauber and colour ids carried by the event; WithDauber detaches the old
            // view before calling the factory, so CreateDauberView disposes a view that is no
            // longer in the placeholder.
            _view.WithDauber(s => CreateDauberView(dauberChangedEvent.DauberId, dauberChangedEvent.DauberColorId, s));
        }

        private void HandleAvatarFrameChangedEvent(AvatarFrameChangedEvent avatarFrameChangedEvent)
        {
            // Keeps the existing avatar view and swaps only its view model, pairing the profile
            // avatar with the frame id from the event.
            _userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(_passportDataProvider.UserProfile.Avatar, avatarFrameChangedEvent.AvatarFrameId);
        }

        /// <summary>
        /// Async void handler: the download is tied to StopToken, and a cancelled result is logged
        /// and leaves the current flag in place.
        /// </summary>
        private async void HandleFlagChangedEvent(FlagChangedEvent e)
        {
            var flagViewResult = await _flagViewFactory.CreateAsync(e.Flag.ToLowerInvariant(), StopToken);
            if (flagViewResult.IsCancelled)
            {
                Log.Error("Flag resources download failed.");
                return;
            }

            // The page swaps in the new flag, detaching the old one, before the old view is
            // disposed and the field is updated.
            _view.WithFlag(flagViewResult.Result);
            _flagView.DisposeIfNotNull();
            _flagView = flagViewResult.Result;
        }

        private void OnExperienceInfoClicked(ContainerNode container)
        {
            // The tooltip is shown at the tooltip placeholder node, which the view passes along
            // with the click.
            _experienceTooltipView.Show(container);
        }
        
        private async void OnFlagClicked()
        {
            // Each selection controller gets a child view context that is disposed when the
            // awaited creation call completes.
            using var viewContext = ViewContext.CreateChild();
            await _createControllerCommand.CreateAndAddControllerAsync<SelectCountryController, Unit>(this, viewContext: viewContext);
        }
        
        private async void OnDauberClicked()
        {
            using var viewContext = ViewContext.CreateChild();
            await _createControllerCommand.CreateAndAddControllerAsync<CustomDaubersController, Unit>(this, viewContext: viewContext);
        }
        
        private async void OnAvatarClicked()
        {
            using var viewContext = ViewContext.CreateChild();
            await _createControllerCommand.CreateAndAddControllerAsync<AvatarFramesController, Unit>(this, viewContext: viewContext);
        }
        
        private async void OnJoinFacebookClicked()
        {
            // An overlay with invisible settings stays up for the whole login trigger, and the
            // using block disposes it even if the call throws.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(
                    this,
                    Features.FeaturedSystem.Triggering.PredefinedTriggeringParams.ShareLogin,
                    LoginSource.UserInfoPage);
            }
        }

        /// <summary>
        /// Callback for the page's WithAvatar: builds an avatar view at the placeholder size from
        /// the profile avatar and the inventory frame id, disposes any previous avatar view, and
        /// keeps the new one for later frame changes and disposal.
        /// </summary>
        private IUserAvatarView CreateUserAvatarView(Size size)
        {
            var userAvatarView = _userAvatarViewFactory.Create(size);
            userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(_passportDataProvider.UserProfile.Avatar, _passportDataProvider.UserInventory.FrameId);
            _userAvatarView.DisposeIfNotNull();
            _userAvatarView = userAvatarView;
            return _userAvatarView;
        }

        /// <summary>
        /// Callback for WithDauber, called with inventory ids at start and with the event's ids on
        /// a change; it disposes the previous dauber view and keeps the new one.
        /// </summary>
        private IDauberView CreateDauberView(int dauberId, int colorId, Size size)
        {
            var dauberView = _dauberViewFactory.Create(dauberId, colorId, size, true);
            _dauberView.DisposeIfNotNull();
            _dauberView = dauberView;
            return _dauberView;
        }
    }
}
