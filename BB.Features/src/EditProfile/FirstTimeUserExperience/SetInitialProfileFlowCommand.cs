/*
 * Runs the first-time profile setup as one ordered Flow. Resources are preloaded first. If the
 * extended FTUE flow is not available, the login suggestion popup is shown. The suggestion is then
 * marked as shown for the session, the initial profile popup is shown, and finally the "nice to
 * meet you" tooltip. ExecuteAsync stores the controller, its view context and a linked token
 * source in fields, and the later steps read those fields, so it must run before any step. A step
 * ends the flow early by cancelling _flowTokenSource, which the Flow was built with. Profile data
 * and resource config are fetched in parallel behind a spinner. The profile is then synced, given
 * a default avatar and flag, and edited in a popup controller.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.EditProfile.Models;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Resources.Loader;
using BB.Features.Settings;
using BB.Features.User;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using Monosyne;
using Core;
using Core.Utils;
using BB.Utils;

namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    internal class SetInitialProfileFlowCommand : ISetInitialProfileFlowCommand
    {
        private readonly Game _game;
        private readonly IEditProfileViewsFactory _viewsFactory;
        private readonly IUserProfileCommunicationService _communicationService;
        private readonly ISyncUserProfileCommand _syncUserProfileCommand;
        private readonly IBingoSocialNetworkSettings _settings;
        private readonly TransientSessionSettings _transientSessionSettings;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly GameSession _session;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IShowNiceToMeetYouTooltipCommand _showNiceToMeetYouTooltipCommand;

        /// <summary>
        /// Linked to the caller's token. Cancelling it ends only this flow and leaves the caller's
        /// token untouched, while cancelling the caller's token still reaches the flow.
        /// </summary>
        private CancellationTokenSource _flowTokenSource;
        private IViewContext _viewContext;
        private ControllerBase _controller;

        public SetInitialProfileFlowCommand(Game game, IEditProfileViewsFactory viewsFactory, IUserProfileCommunicationService communicationService, ISyncUserProfileCommand syncUserProfileCommand, IBingoSocialNetworkSettings settings, TransientSessionSettings transientSessionSettings, ICreateControllerCommand createControllerCommand, IOverlayFactory overlayFactory, GameSession session, ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand, IPreloadResourcesCommand preloadResourcesCommand, IShowNiceToMeetYouTooltipCommand showNiceToMeetYouTooltipCommand)
        {
            _game = game;
            _viewsFactory = viewsFactory;
            _communicationService = communicationService;
            _syncUserProfileCommand = syncUserProfileCommand;
            _settings = settings;
            _transientSessionSettings = transientSessionSettings;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
            _session = session;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _preloadResourcesCommand = preloadResourcesCommand;
            _showNiceToMeetYouTooltipCommand = showNiceToMeetYouTooltipCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, CancellationToken token)
        {
            _flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            _viewContext = controller.ViewContext;
            _controller = controller;
            CancellationToken flowToken = _flowTokenSource.Token;
            Flow flow = new Flow(flowToken, "SetProfileFtueFlow");
            // Steps run in the order they are added. Preloading comes first because the later
            // popups use the SetProfile package.
            flow = flow.WithTask(() => PreloadResourcesAsync(controller));

            if (!_settings.IsExtendedFirstTimeUserExperienceFlowAvailable)
            {
                flow = flow.WithTask(ShowLoginSuggestionPopupAsync);
            }

            // Runs whether or not the suggestion popup was shown. This flag then covers the
            // extended FTUE path as well.
            flow = flow.WithVoid(SetLoginSuggestionShown);
            flow = flow.WithTask(() => ShowSetProfilePopupAsync(controller.ViewContext, flowToken));
            flow = flow.WithTask(() => ShowNiceToMeetYouTooltipAsync(token));
            return flow.Run();
        }

        private async Task PreloadResourcesAsync(ControllerBase controller)
        {
            // Preloading is tried only once. A failure cancels the rest of the flow instead of
            // showing popups without their resources.
            if (!await _preloadResourcesCommand.ExecuteAsync(PackageAttributes.Checkpoints.SetProfile, controller.ViewContext, controller.StopToken, PreloadMode.TryOnce, true))
            {
                _flowTokenSource.Cancel();
            }
        }

        private Task ShowLoginSuggestionPopupAsync()
        {
            return _triggerFeatureWithSocialLoginCommand.ExecuteAsync(_controller, PredefinedTriggeringParams.LoginSuggestion, LoginSource.SetProfileFlow);
        }

        private void SetLoginSuggestionShown()
        {
            _transientSessionSettings.IsLoginSuggestionShown = true;
        }

        private async Task ShowSetProfilePopupAsync(IViewContext viewContext, CancellationToken token)
        {
            EditProfileModel model;
            EditProfileResourceConfig resourceConfig;
            // The spinner overlay covers only the data fetch and is disposed before the popup
            // appears.
            using (_overlayFactory.Show(_viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                OperationResult<(EditProfileModel, EditProfileResourceConfig)> result = await GetProfileDataAsync(viewContext, token);
                if (result.IsCancelled)
                {
                    _flowTokenSource.Cancel();
                    return;
                }

                (model, resourceConfig) = result.Result;
            }

            UserProfileModel profile = model.Profile;
            // The fetched profile is synced with the Read option before default avatar and flag
            // are filled in. The sync therefore sees the profile as it was on the server.
            _syncUserProfileCommand.Execute(profile, SyncUserProfileOptions.Read);
            UserProfileConfigModel config = model.Config;
            SetInitialAvatar(profile, config.EmbeddedAvatars);
            SetInitialFlag(profile, config.Countries);
            SetInitialProfilePopupController.Parameters initialProfileParameters = new SetInitialProfilePopupController.Parameters(profile.UserName, profile.Avatar, profile.Flag, config, resourceConfig, profile.HasEmail, model.IsUserDefaultAppleName);
            OperationResult<(bool, UserProfileModel)> controllerResult = await _createControllerCommand.CreateAndAddControllerAsync<SetInitialProfilePopupController, SetInitialProfilePopupController.Parameters, (bool, UserProfileModel)>(_controller, initialProfileParameters, cancellationToken: token);
            // The flow is cancelled unless the popup controller completed and reported true. A
            // cancelled popup or a false result both stop the flow before the tooltip.
            bool shouldCancel = true;
            if (controllerResult.IsCompleted)
            {
                (bool popupResult, UserProfileModel savedProfile) = controllerResult.Result;
                // The saved profile is synced with the Update option whenever the controller
                // completed, even if it reported false.
                _syncUserProfileCommand.Execute(savedProfile, SyncUserProfileOptions.Update);
                shouldCancel = !popupResult;
            }

            if (shouldCancel)
            {
                _flowTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Leaves an existing avatar alone. Without one, an avatar is picked at random from the
        /// embedded avatars. If there are none, UserAvatarModel.Stub is used.
        /// </summary>
        private void SetInitialAvatar(UserProfileModel profile, UserAvatarModel[] avatars)
        {
            if (!profile.HasAvatar)
            {
                if (avatars.Length > 0)
                {
                    int avatarIndex = _game.Random.Next(avatars.Length - 1);
                    profile.Avatar = avatars[avatarIndex];
                }
                else
                {
                    profile.Avatar = UserAvatarModel.Stub;
                }
            }
        }

        private void SetInitialFlag(UserProfileModel profile, CountryModel[] countries)
        {
            // The profile's own flag takes priority over the session country code. Example: a
            // profile with no flag and session country "FR" gets "FR" if some country in the list
            // has Flag "FR", and "OTHER" if none does. The same check applies to a flag the
            // profile already has.
            string countryFlag = profile.HasFlag ? profile.Flag : _session.CountryCode;
            profile.Flag = countries.Any(c => c.Flag == countryFlag) ? countryFlag : "OTHER";
        }

        private async Task<OperationResult<(EditProfileModel, EditProfileResourceConfig)>> GetProfileDataAsync(IViewContext viewContext, CancellationToken token)
        {
            // Both requests start before either is awaited, so they run concurrently.
            Task<EditProfileResourceConfig> getResourceConfigTask = _viewsFactory.GetResourceConfigAsync(token);
            Task<OperationResult<EditProfileModel>> getProfileTask = _communicationService.GetEditProfileAsync(viewContext, token);
            await Task.WhenAll(getResourceConfigTask, getProfileTask);
            OperationResult<EditProfileModel> editProfileResult = getProfileTask.Result;

            // Returns data only when the token is still live and the profile request completed.
            // Otherwise it returns an empty result and drops the resource config.
            if (!token.IsCancellationRequested && editProfileResult.IsCompleted)
            {
                return new OperationResult<(EditProfileModel, EditProfileResourceConfig)>((editProfileResult.Result, getResourceConfigTask.Result));
            }

            return new OperationResult<(EditProfileModel, EditProfileResourceConfig)>();
        }

        private Task ShowNiceToMeetYouTooltipAsync(CancellationToken token)
        {
            // Reads the user name from the session profile, which the Update sync above has
            // already written.
            return _showNiceToMeetYouTooltipCommand.ExecuteAsync(_session.UserProfile.UserName, _viewContext, token);
        }
    }
}
