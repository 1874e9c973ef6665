/*
 * Runs the first-time "set your profile" popup and returns whether the profile was saved, together
 * with the edited profile model. OnInitialize copies name, avatar and flag into a working
 * UserProfileModel. OnStart builds the popup behind a spinner, fills it, subscribes to its events,
 * marks the tutorial step done and waits for the popup to be shown. The button handlers change
 * that shared model and close the popup with true after a successful save or false from the close
 * button. OnStop unsubscribes the same handlers and disposes the popup.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Avatar;
using BB.Features.EditProfile.Avatar.Models;
using BB.Features.EditProfile.Country;
using BB.Features.EditProfile.FirstTimeUserExperience.Views;
using BB.Features.EditProfile.Models;
using BB.Features.Communication.Authentication;
using BB.Features.IdentityVerification;
using BB.Features.Session;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    /// <summary>
    /// IsProfileUpdated is true only when showing the popup completed with a true result;
    /// ProfileModel is the working model in whatever state the handlers left it.
    /// </summary>
    internal class SetInitialProfilePopupController : ControllerWithResultBase<(bool IsProfileUpdated, UserProfileModel ProfileModel)>
    {
        public sealed class Parameters
        {
            public readonly string Name;
            public readonly UserAvatarModel Avatar;
            public readonly string Flag;
            public readonly UserProfileConfigModel Config;
            public readonly EditProfileResourceConfig ResourceConfig;
            public readonly bool HasEmail;
            public readonly bool IsUserDefaultAppleName;

            public Parameters(string name, UserAvatarModel avatar, string flag, UserProfileConfigModel config, EditProfileResourceConfig resourceConfig, bool hasEmail, bool isUserDefaultAppleName)
            {
                Name = name;
                Avatar = avatar;
                Flag = flag;
                Config = config;
                ResourceConfig = resourceConfig;
                HasEmail = hasEmail;
                IsUserDefaultAppleName = isUserDefaultAppleName;
            }
        }

        private readonly Parameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IUserProfileCommunicationService _communicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ISelectAvatarDataModelFactory _avatarDataModelFactory;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IEditProfileAnalytics _analytics;
        private readonly AuthenticationInfo _authInfo;
        
        /// <summary>
        /// Stays null if view creation is cancelled, which is why OnStop checks it before
        /// unsubscribing.
        /// </summary>
        private ISetInitialProfilePopup _popup;
        /// <summary>
        /// Created in OnInitialize, changed by the set and country handlers, and returned as part
        /// of the result.
        /// </summary>
        private UserProfileModel _model;

        public SetInitialProfilePopupController(
            Parameters parameters,
            IShowPopupCommand showPopupCommand,
            IEditProfileViewsFactory viewsFactory,
            IUserProfileCommunicationService communicationService,
            IOverlayFactory overlayFactory,
            ISelectAvatarDataModelFactory avatarDataModelFactory,
            ISessionEventAggregator sessionEventAggregator,
            ITutorialFacade tutorialFacade,
            ICreateControllerCommand createControllerCommand,
            IEditProfileAnalytics analytics,
            AuthenticationInfo authInfo)
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _communicationService = communicationService;
            _overlayFactory = overlayFactory;
            _avatarDataModelFactory = avatarDataModelFactory;
            _sessionEventAggregator = sessionEventAggregator;
            _tutorialFacade = tutorialFacade;
            _createControllerCommand = createControllerCommand;
            _analytics = analytics;
            _authInfo = authInfo;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _model = new UserProfileModel
            {
                UserName = _parameters.Name,
                Avatar = _parameters.Avatar,
                Flag = _parameters.Flag
            };
        }
        
        protected override async void OnStart()
        {
            // The overlay only covers creating and filling the popup, and it is disposed before
            // the popup is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                OperationResult<ISetInitialProfilePopup> popupResult =  await _viewsFactory.CreateSetProfilePopupAsync(StopToken);
                // Cancelling here returns before any handler is attached, so _popup stays null and
                // OnStop has nothing to release.
                if (popupResult.IsCancelled)
                {
                    Cancel();
                    return;
                }

                _popup = popupResult.Result;
                // The name is prefilled only for OneConnect accounts with an email, or for Apple
                // accounts whose name is not the default Apple name; otherwise the field keeps the
                // popup's own default.
                if ((_authInfo.IsOneConnect && _parameters.HasEmail) || (_authInfo.IsAppleAccount && !_parameters.IsUserDefaultAppleName))
                {
                    var name = _model.UserName;
                    
                    // Long names are cut to the limit; with MaxLength 12, a 15-character name
                    // keeps its first 12 characters. Trimming happens after the cut, so the result
                    // can be shorter than the limit.
                    if (name.Length > _parameters.Config.NameRestrictions.MaxLength)
                    {
                        name = name.Substring(0, _parameters.Config.NameRestrictions.MaxLength);
                    }

                    _popup.SetName(name.Trim());
                }

                _popup.SetNameMaxLength(_parameters.Config.NameRestrictions.MaxLength);

                SetupAvatars(_popup, _model.Avatar);
                UpdateCountry();
            }
            
            // Handlers are attached only after the popup is filled and before it is shown, so no
            // click can arrive against a half-built view.
            _popup.SetButtonClicked += OnSetButtonClicked;
            _popup.CloseButtonClicked += OnCloseButtonClicked;
            _popup.SocialConnectClicked += OnSocialConnectClicked;
            _popup.EditCountryClicked += OnEditCountryButtonClicked;
            _popup.Appeared += OnAppeared;
            
            // The tutorial step is marked done before the popup appears, so it counts even if the
            // user only closes the popup.
            _tutorialFacade.CompleteStep(TutorialStepId.SetProfileFtue);
            
            OperationResult<bool> result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

            // A cancelled display or a false result both report that the profile was not updated,
            // and the model is still returned.
            Complete((result.IsCompleted && result.Result, _model));
        }
        
        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.SetButtonClicked -= OnSetButtonClicked;
                _popup.CloseButtonClicked -= OnCloseButtonClicked;
                _popup.SocialConnectClicked -= OnSocialConnectClicked;
                _popup.EditCountryClicked -= OnEditCountryButtonClicked;
                _popup.Appeared -= OnAppeared;
                _popup.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The minimum length is checked locally first, and a name that is too short never reaches
        /// the server. While the request runs, popup events are blocked and a spinner is shown.
        /// </summary>
        private async void OnSetButtonClicked(string name, UserAvatarModel avatar)
        {
            if (!ValidateNameMinLength(name)) return;

            using (_popup.BlockEvents())
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    _analytics.SendSetYourProfileSetButtonClicked();

                    SetProfileDataResult result;
                    using (var childContext = ViewContext.CreateChild())
                    {
                        // The flag comes from _model, so it reflects any country picked in the
                        // country editor. The name is sent as typed, without trimming.
                        result = await _communicationService.SetInitialProfileAsync(name, avatar, _model.Flag, "Edit Profile Intro", childContext, StopToken);
                    }
                    
                    // The model changes only on success, so a rejected attempt leaves the previous
                    // name and avatar in the result.
                    if (result.IsSuccessful)
                    {
                        _model.UserName = name;
                        _model.Avatar = avatar;
                        _popup.DoClose(true);
                    }
                    else
                    {
                        // Only a "cleanSpeak" entry under "customName" shows a message. Any other
                        // failure leaves the popup open and shows nothing.
                        if (result.ValidationErrors.TryGetValue("customName", out var validationErrors) &&
                            validationErrors.Contains("cleanSpeak"))
                        {
                            _popup.ShowNameCleanSpeakError();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Sends the current avatar and flag without a name, then closes with false whatever the
        /// request returned.
        /// </summary>
        private async void OnCloseButtonClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    await _communicationService.SetInitialProfileAsync(_model.Avatar, _model.Flag, "Edit Profile Intro", childContext, StopToken);
                }
            }

            _popup.DoClose(false);
        }
        
        private void OnAppeared()
        {
            _analytics.SendSetYourProfilePopupImpression();
        }

        /// <summary>
        /// Asks the session to close with a social-login reason. The popup itself is not closed
        /// here.
        /// </summary>
        private void OnSocialConnectClicked()
        {
            Reason reason = Reason.SocialLoginRequested("Select Social Avatar", LoginData.Create(LoginSource.SetProfilePopup));
            _sessionEventAggregator.CloseSession.Raise(reason);
        }
        
        private async void OnEditCountryButtonClicked()
        {
            // The current country is the first one whose flag matches the model; if none matches,
            // null is passed as the selection.
            var parameters = new EditCountryPopupController.Parameters(
                _parameters.Config.Countries.FirstOrDefault(x => x.Flag == _model.Flag), 
                _parameters.Config.Countries, 
                _parameters.ResourceConfig.EditCountryPopupRowsCount,
                "Edit Profile Intro");
            
            using (var childContext = ViewContext.CreateChild())
            {
                OperationResult<CountryModel> operationResult = await _createControllerCommand
                    .CreateAndAddControllerAsync<EditCountryPopupController, EditCountryPopupController.Parameters, CountryModel>(
                        this,
                        parameters,
                        viewContext: childContext,
                        cancellationToken: StopToken);

                // The picked country is applied only if the editor completed and this controller
                // is not being stopped.
                if (operationResult.IsCompleted && !StopToken.IsCancellationRequested)
                {
                    var country = operationResult.Result;
                    _model.Flag = country.Flag;
                    UpdateCountry();
                }
            }
        }

        private void UpdateCountry()
        {
            _popup.SetCountry(_model.Flag);
        }

        private void SetupAvatars(ISetInitialProfilePopup popup, UserAvatarModel avatar)
        {
            // The avatar grid is sized from the popup's columns and rows and has the current
            // avatar selected.
            SelectAvatarDataModel model = _avatarDataModelFactory.Create(popup.Columns, popup.Rows, avatar, popup.SupportedAvatars);
            popup.SetDataModel(model);
        }
        
        private bool ValidateNameMinLength(string name)
        {
            int minLength = _parameters.Config.NameRestrictions.MinLength;
            // The length is measured after trimming; with MinLength 3, "  ab " trims to "ab"
            // (length 2) and shows the error.
            if (name.Trim().Length < minLength)
            {
                _popup.ShowNameMinLengthError(minLength);
                return false;
            }
            return true;
        }
    }
}
