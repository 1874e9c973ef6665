/*
 * Builds the edit-profile views and loads their resource config. Each popup is created by the
 * resource command from a path that the path resolver returns, using default download settings.
 * The small template views come synchronously from the UI factory instead. A few creators fill the
 * view before returning it: the main popup gets its profile fields, the name popup gets its limits
 * and the birthday popup gets its scroll tuning and modification state.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.EditProfile.Avatar.Views;
using BB.Features.EditProfile.Birthday.Views;
using BB.Features.EditProfile.Country.Views;
using BB.Features.EditProfile.Email.Views;
using BB.Features.EditProfile.FirstTimeUserExperience.Views;
using BB.Features.EditProfile.Gender.Views;
using BB.Features.EditProfile.Models;
using BB.Features.EditProfile.Name.Views;
using BB.Features.EditProfile.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.ResourceConfig;
using BB.Features.User.Models;
using BB.Utils;
using Core;

namespace BB.Features.EditProfile
{
    internal class EditProfileViewsFactory : IEditProfileViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IEditProfilePathResolver _pathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;

        public EditProfileViewsFactory(
            ICreateResourceCommand resourceCommand, 
            IUiFactory uiFactory,
            IEditProfilePathResolver pathResolver,
            IResourceConfigLoader resourceConfigLoader)
        {
            _createResourceCommand = resourceCommand;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _resourceConfigLoader = resourceConfigLoader;
        }

        /// <summary>
        /// Birthday and gender are set only when the profile has them, leaving the view's own
        /// defaults otherwise. Avatar and country are always set, and country falls back to a
        /// default model.
        /// </summary>
        public async Task<OperationResult<IEditProfilePopup>> CreateEditProfilePopupAsync(EditProfileModel model, CancellationToken token)
        {
            var resultOperation = await CreateAsync<IEditProfilePopup>(_pathResolver.ResolveEditProfilePopupPath(), token);
            if (resultOperation.IsCancelled)
            {
                // A cancelled load is returned as is, with no view to fill.
                return resultOperation;
            }

            var view = resultOperation.Result;
            var profile = model.Profile;
            if (profile.HasBirthday)
            {
               view.SetBirthdate(profile.Birthday);
            }

            if (profile.HasGender)
            {
               view.SetGender(profile.Gender);
            }
            
            view.SetAvatar(profile.Avatar, model.FrameId);
            var country = ResolveCountry(profile.Flag, model.Config);
            view.SetCountry(country);
            return resultOperation;
        }

        public async Task<OperationResult<IEditNamePopup>> CreateEditNamePopupAsync(int editsLeftCount, int maxLength,
            CancellationToken token)
        {
            var resultOperation =
                await CreateAsync<IEditNamePopup>(_pathResolver.ResolveEditNamePopupPath(), token);
            // The view is configured only when the result is completed. The token is checked again
            // because cancellation can arrive after the load has finished; in that case the view
            // is disposed and a new result with no view is returned instead.
            if (resultOperation.IsCompleted)
            {
                var result = resultOperation.Result;
                if (token.IsCancellationRequested)
                {
                    result.Dispose();
                    return new OperationResult<IEditNamePopup>();
                }

                result.SetNameMaxLength(maxLength);
                result.SetEditsCountLeft(editsLeftCount);
                // The confirmation tooltip shows the same remaining count as the popup itself.
                result.ConfirmationTooltipComponent.SetModificationsCount(editsLeftCount);
            }

            return resultOperation;
        }

        public Task<OperationResult<IEditGenderPopup>> CreateEditGenderPopupAsync(CancellationToken token)
        {
            return CreateAsync<IEditGenderPopup>(_pathResolver.ResolveEditGenderPopupPath(), token);
        }

        public Task<OperationResult<IEditAvatarPopup>> CreateEditAvatarPopupAsync(CancellationToken token)
        {
            return CreateAsync<IEditAvatarPopup>(_pathResolver.ResolveEditAvatarPopupPath(), token);
        }

        public Task<OperationResult<IEditCountryPopup>> CreateEditCountryPopupAsync(CancellationToken token)
        {
            return CreateAsync<IEditCountryPopup>(_pathResolver.ResolveEditCountryPopupPath(), token);
        }

        public Task<OperationResult<IEditEmailPopup>> CreateEditEmailPopupAsync(CancellationToken token)
        {
            return CreateAsync<IEditEmailPopup>(_pathResolver.ResolveEditEmailPopupPath(), token);
        }

        public Task<OperationResult<IEmailVerificationPopup>> CreateEmailVerificationPopupAsync(CancellationToken token)
        {
            return CreateAsync<IEmailVerificationPopup>(_pathResolver.ResolveEmailVerificationPopupPath(), token);
        }

        public Task<OperationResult<INiceToMeetYouTooltip>> CreateNiceToMeetYouTooltipAsync(CancellationToken token)
        {
            return CreateAsync<INiceToMeetYouTooltip>(_pathResolver.ResolveNiceToMeetYouTooltipPath(), token);
        }

        public async Task<OperationResult<IEditBirthdayPopup>> CreateBirthdatePopupAsync(
            EditProfileResourceConfig resourceConfig,
            BirthdayConfig birthdayConfig,
            CancellationToken token)
        {
            var resultOperation =
                await CreateAsync<IEditBirthdayPopup>(_pathResolver.ResolveEditBirthdatePopupPath(), token);
            if (resultOperation.IsCancelled)
            {
                return resultOperation;
            }

            var view = resultOperation.Result;
            view.SetupScrollBehavior(resourceConfig.BirthdateScrollBehaviorAccelEpsilon, 
                resourceConfig.BirthdateScrollBehaviorDamping);
            // The tooltip count and the set button's enabled state both come from the birthday
            // config.
            view.ConfirmationTooltipComponent.SetModificationsCount(birthdayConfig.BirthdayModificationCount);
            view.EnableSetButton(birthdayConfig.CanModifyBirthday);
            return resultOperation;
        }

        
        /// <summary>
        /// Never hands the caller a failure: any load that does not complete, cancellation
        /// included, yields EditProfileResourceConfig.Default.
        /// </summary>
        public async Task<EditProfileResourceConfig> GetResourceConfigAsync(CancellationToken token)
        {
            var operation = await GetResourceConfigInternalAsync(token);
            return operation.IsCompleted ? operation.Result : EditProfileResourceConfig.Default;
        }

        public Task<OperationResult<ISetInitialProfilePopup>> CreateSetProfilePopupAsync(CancellationToken token)
        {
            return CreateAsync<ISetInitialProfilePopup>(_pathResolver.ResolveSetProfilePopupPath(), token);
        }

        public ISelectAvatarTemplateView CreateEditProfileAvatarTemplateView()
        {
            return _uiFactory.Create<ISelectAvatarTemplateView>(_pathResolver.ResolveEditProfileAvatarTemplatePath());
        }

        public ISelectAvatarTemplateView CreateSetProfileAvatarTemplateView()
        {
            return _uiFactory.Create<ISelectAvatarTemplateView>(_pathResolver.ResolveSetProfileAvatarTemplatePath());
        }

        public ISelectCountryTemplateView CreateEditProfileCountryTemplateView()
        {
            return _uiFactory.Create<ISelectCountryTemplateView>(_pathResolver.ResolveEditProfileCountryTemplatePath());
        }

        /// <summary>
        /// A null or empty flag skips the lookup. A flag with no matching entry also leaves null,
        /// and either case becomes CountryModel.CreateDefault(), so the view always gets a country.
        /// </summary>
        private static CountryModel ResolveCountry(string flag, UserProfileConfigModel config)
        {
            CountryModel country = null;
            if (!flag.IsNullOrEmpty())
            {
                country = config.Countries.FirstOrDefault(x => x.Flag == flag);
            }

            return country ?? CountryModel.CreateDefault();
        }

        private Task<OperationResult<EditProfileResourceConfig>> GetResourceConfigInternalAsync(CancellationToken token)
        {
            var path = _pathResolver.ResolveConfigPath();
            return _resourceConfigLoader.GetConfigAsync<EditProfileResourceConfig>(path, token);
        }

        /// <summary>
        /// The single creation path for popups, so all of them share DownloadSettings.Default and
        /// the caller's token.
        /// </summary>
        private Task<OperationResult<TView>> CreateAsync<TView>(string resourcePath, CancellationToken token)
            where TView : IContentView
        {
            return _createResourceCommand.ExecuteAsync<TView>(resourcePath, DownloadSettings.Default, token);
        }
    }
}
