/*
 * Drives the edit-profile popup. OnStart builds the view through the views factory and subscribes
 * to its button events. It then fills the name, email and birthday state, awaits the show command
 * and completes with the profile held in the model. Each edit button opens a child popup
 * controller in its own child view context. When that child completes and this controller is still
 * alive, the result is written into the shared model's profile and the matching view field is
 * refreshed, so the profile returned on completion carries every accepted edit. OnStop removes the
 * subscriptions and disposes the view.
 */
using System;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.Features.EditProfile.Analytics;
using BB.Features.EditProfile.Avatar;
using BB.Features.EditProfile.Birthday;
using BB.Features.EditProfile.Country;
using BB.Features.EditProfile.Email;
using BB.Features.EditProfile.Gender;
using BB.Features.EditProfile.Models;
using BB.Features.EditProfile.Name;
using BB.Features.EditProfile.Views;
using BB.Features.User;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;

namespace BB.Features.EditProfile
{
    internal class EditProfilePopupController : ControllerWithResultBase<UserProfileModel>
    {
        /// <summary>
        /// Constructor arguments bundled for CreateAndAddControllerAsync. The model is shared with
        /// this controller and changed by it; the config supplies colors and settings for the child
        /// popups.
        /// </summary>
        public sealed class Parameters
        {
            public readonly EditProfileModel Model;
            public readonly EditProfileResourceConfig Config;

            public Parameters(EditProfileModel model, EditProfileResourceConfig config)
            {
                Model = model;
                Config = config;
            }
        }

        private readonly EditProfileModel _model;
        private readonly EditProfileResourceConfig _resourceConfig;

        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IEditProfileAnalytics _analytics;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IUserProfileSettings _settings;

        /// <summary>
        /// Null until view creation in OnStart completes, and it stays null if that creation is
        /// cancelled, which is why OnStop checks it.
        /// </summary>
        private IEditProfilePopup _editProfilePopup;

        public EditProfilePopupController(Parameters parameters,
            IShowPopupCommand showPopupCommand,
            IEditProfileViewsFactory viewsFactory,
            IEditProfileAnalytics analytics,
            ICreateControllerCommand createControllerCommand,
            IUserProfileSettings settings)
        {
            _model = parameters.Model;
            _resourceConfig = parameters.Config;
            _showPopupCommand = showPopupCommand;
            _viewsFactory = viewsFactory;
            _analytics = analytics;
            _createControllerCommand = createControllerCommand;
            _settings = settings;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Creation is bound to StopToken, so stopping the controller while the view loads ends
            // here with a cancelled result.
            var issued = await _viewsFactory.CreateEditProfilePopupAsync(_model, StopToken);

            // A cancelled creation ends the controller without a view. No handlers were attached,
            // and OnStop then finds the field null.
            if (issued.IsCancelled)
            {
                Cancel();
                return;
            }

            _editProfilePopup = issued.Result;

            // The subscriptions are in place before the popup is shown, so Appeared reaches
            // OnAppeared, which sends the impression.
            _editProfilePopup.Appeared += OnAppeared;
            _editProfilePopup.EditNameButtonClicked += OnEditNameButtonClicked;
            _editProfilePopup.EditBirthdayButtonClicked += OnEditBirthdayButtonClicked;
            _editProfilePopup.EditGenderButtonClicked += OnEditGenderButtonClicked;
            _editProfilePopup.EditAvatarButtonClicked += OnEditAvatarButtonClicked;
            _editProfilePopup.EditCountryButtonClicked += OnEditCountryButtonClicked;
            _editProfilePopup.EditEmailButtonClicked += OnEditEmailButtonClicked;

            // Only name, email and birthday-button state are set here. Birthday date, gender,
            // avatar and country were already filled by the views factory when it built the view.
            SetupName();
            SetupEmail();
            SetupBirthday();


            // The controller completes only after this awaited show call returns.
            await _showPopupCommand.ShowPopupAsync(_editProfilePopup, ViewContext,
                StopToken, ShowingBehaviors.DefaultNoTapOutside);

            // Returns the model's profile instance, which the child popup handlers have been
            // updating in place.
            Complete(_model.Profile);
        }

        protected override void OnStop()
        {
            // The view exists only if creation finished. Each handler is removed before Dispose so
            // the view's events no longer refer back to this controller.
            if (_editProfilePopup != null)
            {
                _editProfilePopup.Appeared -= OnAppeared;
                _editProfilePopup.EditNameButtonClicked -= OnEditNameButtonClicked;
                _editProfilePopup.EditBirthdayButtonClicked -= OnEditBirthdayButtonClicked;
                _editProfilePopup.EditGenderButtonClicked -= OnEditGenderButtonClicked;
                _editProfilePopup.EditAvatarButtonClicked -= OnEditAvatarButtonClicked;
                _editProfilePopup.EditCountryButtonClicked -= OnEditCountryButtonClicked;
                _editProfilePopup.EditEmailButtonClicked -= OnEditEmailButtonClicked;

                _editProfilePopup.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnAppeared()
        {
            _analytics.SendEditProfilePopupImpression();
        }

        /// <summary>
        /// Opens the rename popup with the current name, the name restrictions and the remaining
        /// change count. The flag is true when the name is a default guest or Apple name.
        /// </summary>
        private async void OnEditNameButtonClicked()
        {
            var config = _model.Config;
            var parameters = new EditNamePopupController.Parameters(
                _model.Profile.UserName, config.NameRestrictions, config.CountOfNameModificationsLeft,
                _model.IsUserDefaultGuestName || _model.IsUserDefaultAppleName, EditProfileSource.EditProfile);

            using (var childContext = ViewContext.CreateChild())
            {
                var request = _createControllerCommand
                    .CreateAndAddControllerAsync<EditNamePopupController, EditNamePopupController.Parameters, string>(
                        this, parameters, viewContext: childContext);

                // IsControllerAlive prevents writing to the model or the view after this
                // controller has stopped and disposed the popup while the child was open.
                var result = await request;
                if (IsControllerAlive && result.IsCompleted)
                {
                    _model.Profile.UserName = result.Result;
                    // Each completed rename uses up one modification. With 1 left the count
                    // becomes 0, and SetupName then disables the name button.
                    _model.Config.CountOfNameModificationsLeft -= 1;
                    SetupName();

                    // Seting user name is last step which completes the guest user sign in process. 
                    _model.IsUserDefaultGuestName = false;
                }
            }
        }

        private async void OnEditBirthdayButtonClicked()
        {
            var profile = _model.Profile;
            var birthdayConfig = _model.Config.Birthday;
            // The picker starts on the user's own birthday when one is set, otherwise on the
            // config's default date.
            var defaultDate = profile.HasBirthday ? profile.Birthday : birthdayConfig.DefaultDate;
            var parameters =
                new EditBirthdayPopupController.Parameters(defaultDate, birthdayConfig, _resourceConfig, EditProfileSource.EditProfile);
            using (var childContext = ViewContext.CreateChild())
            {
                var request = _createControllerCommand
                    .CreateAndAddControllerAsync<EditBirthdayPopupController, EditBirthdayPopupController.Parameters, UserBirthdayModel>(
                        this, parameters, viewContext: childContext);

                var result = await request;
                if (IsControllerAlive && result.IsCompleted)
                {
                    var birthday = result.Result;
                    _model.Profile.Birthday = birthday;
                    _editProfilePopup.SetBirthdate(birthday);
                    // Applies CanModifyBirthday from the config again to enable or disable the
                    // birthday button.
                    SetupBirthday();
                }
            }
        }

        private async void OnEditGenderButtonClicked()
        {
            var parameters = new EditGenderPopupController.Parameters(_model.Profile.Gender, EditProfileSource.EditProfile);
            using (var childContext = ViewContext.CreateChild())
            {
                var request = _createControllerCommand
                    .CreateAndAddControllerAsync<EditGenderPopupController, EditGenderPopupController.Parameters, GenderType>(
                        this, parameters, viewContext: childContext);
                var result = await request;
                if (IsControllerAlive && result.IsCompleted)
                {
                    var gender = result.Result;
                    _model.Profile.Gender = gender;
                    _editProfilePopup.SetGender(gender);
                }
            }
        }

        /// <summary>
        /// Opens the avatar picker with the current avatar and stores the chosen one in the
        /// profile.
        /// </summary>
        private async void OnEditAvatarButtonClicked()
        {
            var parameters = new EditAvatarPopupController.Parameters(_model.Profile.Avatar, EditProfileSource.EditProfile);
            using (var childContext = ViewContext.CreateChild())
            {
                var request = _createControllerCommand.CreateAndAddControllerAsync<
                    EditAvatarPopupController, EditAvatarPopupController.Parameters, UserAvatarModel>(
                    this, parameters, viewContext: childContext);

                var result = await request;
                if (IsControllerAlive && result.IsCompleted)
                {
                    var userAvatar = result.Result;
                    _model.Profile.Avatar = userAvatar;
                    // The avatar is shown with the model's FrameId, the same frame value the
                    // factory used when it first filled the view.
                    _editProfilePopup.SetAvatar(userAvatar, _model.FrameId);
                }
            }
        }

        private async void OnEditCountryButtonClicked()
        {
            var profile = _model.Profile;
            var config = _model.Config;
            // The current country is the first config entry whose Flag equals the profile's flag;
            // when none matches, FirstOrDefault passes null as the current selection.
            var parameters = new EditCountryPopupController.Parameters(
                config.Countries.FirstOrDefault(x => x.Flag == profile.Flag),
                config.Countries, _resourceConfig.EditCountryPopupRowsCount, EditProfileSource.EditProfile);

            using (var childContext = ViewContext.CreateChild())
            {
                var request = _createControllerCommand
                    .CreateAndAddControllerAsync<EditCountryPopupController, EditCountryPopupController.Parameters, CountryModel>(
                        this, parameters, viewContext: childContext);

                var result = await request;
                if (IsControllerAlive && result.IsCompleted)
                {
                    var country = result.Result;
                    // Only the flag is stored in the profile; the full CountryModel goes to the
                    // view.
                    _model.Profile.Flag = country.Flag;
                    _editProfilePopup.SetCountry(country);
                }
            }
        }

        private async void OnEditEmailButtonClicked()
        {
            // The click is reported to analytics before the child popup opens, whatever its
            // outcome.
            _analytics.SendEditEmailButtonClicked();
            var email = _model.Profile.Email;
            var parameters = new EditEmailPopupController.Parameters(_model.Config.EmailRegexPattern, email,
                _model.EmailReward.Amount);

            using (var childContext = ViewContext.CreateChild())
            {
                var request = _createControllerCommand
                    .CreateAndAddControllerAsync<EditEmailPopupController, EditEmailPopupController.Parameters, string>(
                        this, parameters, viewContext: childContext);

                var result = await request;
                if (IsControllerAlive)
                {
                    if (result.IsCompleted)
                    {
                        // The new address is stored as pending on the existing email model and
                        // shown with the pending styling. Verification then runs in the same child
                        // context, which is disposed only after that popup finishes.
                        _model.Profile.Email = email.WithPendingAddress(result.Result);
                        SetupEmail();

                        await _createControllerCommand
                            .CreateAndAddControllerAsync<EmailVerificationPopupController, Unit>(this,
                                viewContext: childContext);
                    }
                    else
                    {
                        // On cancel the email is unchanged, so only the edit button's enabled
                        // state is checked again against the current server time.
                        SetupEditEmailButton();
                    }
                }
            }
        }

        /// <summary>
        /// Picks one of three displays in priority order: a pending verification, then a verified
        /// address, then either the plain address or the reward prompt, together with the reward
        /// amount. The edit button state is refreshed in every case.
        /// </summary>
        private void SetupEmail()
        {
            var userEmailModel = _model.Profile.Email;
            if (userEmailModel.IsVerificationPending)
            {
                var watermarkColor = _resourceConfig.WatermarkEmailVerifyColor.GetColor();
                _editProfilePopup.SetPendingEmailAddress(userEmailModel.PendingAddress, watermarkColor);
            }
            else if (userEmailModel.HasVerifiedAddress)
            {
                _editProfilePopup.SetVerifiedEmailAddress(userEmailModel.VerifiedAddress);
            }
            else
            {
                if (userEmailModel.HasAddress)
                {
                    _editProfilePopup.SetEmailAddress(userEmailModel.Address);
                }
                else
                {
                    _editProfilePopup.SetRewardEmailContent();
                }

                _editProfilePopup.SetEmailVerificationRewardAmount(_model.EmailReward.Amount);
            }

            SetupEditEmailButton();
        }

        private void SetupEditEmailButton()
        {
            // The button is enabled once the current server time reaches the stored restriction
            // timeout. For example, a timeout one hour ahead keeps it disabled for that hour.
            var nextModificationTime = ServerTime.Now;
            var enoughTimeHasPassed = nextModificationTime >= _settings.EditEmailRestrictionTimeout;
            _editProfilePopup.SetEditEmailButtonEnabled(enoughTimeHasPassed);
        }

        private void SetupName()
        {
            var profile = _model.Profile;
            _editProfilePopup.SetName(profile.UserName);
            // The button stays enabled while at least one name change remains.
            _editProfilePopup.SetNameButtonEnabled(_model.Config.CountOfNameModificationsLeft > 0);
        }

        private void SetupBirthday()
        {
            _editProfilePopup.SetBirthdateButtonEnabled(_model.Config.Birthday.CanModifyBirthday);
        }
    }
}
