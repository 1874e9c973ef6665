/*
 * Talks to the user profile and user APIs to read, edit and validate the profile and to update the
 * email, wrapping each call in an execution strategy from the strategy-builder factory. Read paths
 * convert responses to models through the data converter. Write paths send key-value dictionaries
 * with a source string through SetDataAsync or SetDataWithRetryAsync, which differ only in whether
 * a lost connection offers a retry. The game session supplies the equipped frame for the edit
 * screen, and the profile settings record the server's email-edit cooldown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Controllers;
using BB.Execution;
using BB.Features.EditProfile.Models;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.Communication.User.Model;
using BB.Features.ErrorHandling;
using BB.Features.User.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.Utils;

namespace BB.Features.User.Communication
{
    public class UserProfileCommunicationService : IUserProfileCommunicationService
    {
        public UserProfileCommunicationService
        (
            IUserProfileApi userProfileApi,
            IUserApi userApi,
            IUserProfileDataConverter dataConverter,
            Func<INetworkExecutionStrategyBuilder> strategyBuilder,
            GameSession gameSession,
            IUserProfileSettings userProfileSettings
        )
        {
            _userProfileApi = userProfileApi;
            _userApi = userApi;
            _dataConverter = dataConverter;
            _strategyBuilder = strategyBuilder;
            _gameSession = gameSession;
            _userProfileSettings = userProfileSettings;
        }

        /// <summary>
        /// Runs as a silent request with no popups configured, and the same numeric code goes to
        /// both the strategy and the API call. A result that is not completed gives an empty
        /// OperationResult.
        /// </summary>
        public async Task<OperationResult<UserProfileModel>> GetUserProfileAsync (CancellationToken token)
        {
            OperationResult<GetUserProfileResponse> response = await _strategyBuilder.Invoke ()
                .ForSilentRequest (104001)
                .Build<GetUserProfileResponse> ()
                .ExecuteAsync (() => _userProfileApi.GetProfileAsync (104001), token);

            return response.IsCompleted ?
                new OperationResult<UserProfileModel> (_dataConverter.ToUserProfileModel (response.Result)) :
                new OperationResult<UserProfileModel> ();
        }

        /// <summary>
        /// Collects what the edit-profile screen needs: the email reward, the profile config and
        /// the profile with its default-name flags, all fetched concurrently.
        /// </summary>
        public async Task<OperationResult<EditProfileModel>> GetEditProfileAsync (IViewContext viewContext, CancellationToken token)
        {
            IExecutionStrategy strategy = _strategyBuilder.Invoke ()
                .ShowConnectionLostPopupIfNoInternet (viewContext, token)
                .ShowErrorPopupIfRecoverableException (104002, viewContext, token)
                .Build ();

            // The three requests start here, before the strategy runs, and the strategy only
            // awaits their combined completion through Task.WhenAll.
            Task<RewardModel> getEmailRewardTask = GetEmailRewardsAsync ();
            Task<UserProfileConfigModel> getProfileConfigTask = GetConfigAsync ();
            Task<GetUserProfileResponse> getProfileTask = GetProfileUserWithDefaultNameInfoAsync ();

            IOperationResult result = await strategy.ExecuteAsync (() =>
                Task.WhenAll (
                    getEmailRewardTask,
                    getProfileConfigTask,
                    getProfileTask), token);

            // Result is read only after completion, so the tasks have finished and reading Result
            // does not block.
            if (result.IsCompleted)
            {
                UserProfileConfigModel userProfileConfigModel = getProfileConfigTask.Result;
                RewardModel rewardModel = getEmailRewardTask.Result;
                GetUserProfileResponse getProfileUserResponse = getProfileTask.Result;
                UserProfileModel userProfileModel = _dataConverter.ToUserProfileModel (getProfileUserResponse);
                // The default guest and Apple name flags come from the raw response, next to the
                // converted profile.
                bool isUserDefaultGuestName = getProfileUserResponse.isUserDefaultGuestName;
                bool isUserDefaultAppleName = getProfileUserResponse.isUserDefaultAppleName;

                EditProfileModel model = new EditProfileModel ()
                {
                    Profile = userProfileModel,
                    Config = userProfileConfigModel,
                    EmailReward = rewardModel,
                    FrameId = _gameSession.UserInventory.FrameId,
                    IsUserDefaultGuestName = isUserDefaultGuestName,
                    IsUserDefaultAppleName = isUserDefaultAppleName,
                };

                return new OperationResult<EditProfileModel> (model);
            }

            return new OperationResult<EditProfileModel> ();
        }

        /// <summary>
        /// Each single-field setter puts one server key and its value into a one-entry dictionary
        /// through SetDataAsync. For example, renaming sends "customName" mapped to the given name.
        /// </summary>
        public Task<SetProfileDataResult> SetNameAsync (string name, string source, IViewContext viewContext, CancellationToken token)
        {
            return SetDataAsync ("customName", name, source, viewContext, token);
        }

        public Task<SetProfileDataResult> SetBirthdayAsync (UserBirthdayModel birthday, string source, IViewContext viewContext, CancellationToken token)
        {
            // The birthday is sent in its ToString form, so the value the server receives depends
            // on UserBirthdayModel.ToString.
            return SetDataAsync ("customBirthday", birthday.ToString (), source, viewContext, token);
        }

        public Task<SetProfileDataResult> SetGenderAsync (GenderType genderType, string source, IViewContext viewContext, CancellationToken token)
        {
            return SetDataAsync ("customGender", GenderUtils.ToGenderString (genderType), source, viewContext, token);
        }

        /// <summary>
        /// Avatar type and ID go in one request. The type uses the converter's lowercase string, so
        /// a stub avatar sends an empty type string.
        /// </summary>
        public Task<SetProfileDataResult> SetAvatarAsync (Avatar.Models.UserAvatarModel avatar, string source, IViewContext viewContext, CancellationToken token)
        {
            IReadOnlyDictionary<string, object> dict = new Dictionary<string, object> ()
            {
                { "avatarType", Avatar.UserAvatarConverter.GetStringValue (avatar.Type) },
                { "avatarId", avatar.Id },
            };

            return SetDataAsync (dict, source, viewContext, token);
        }

        public Task<SetProfileDataResult> SetCountryAsync (CountryModel country, string source, IViewContext viewContext, CancellationToken token)
        {
            return SetDataAsync ("flag", country.Flag, source, viewContext, token);
        }

        /// <summary>
        /// Initial-profile setup uses the retrying helper, so losing the connection offers a retry
        /// instead of ending the call. This overload sends the name under "ftueName" rather than
        /// "customName".
        /// </summary>
        public Task<SetProfileDataResult> SetInitialProfileAsync (string name, Avatar.Models.UserAvatarModel avatar, string flag, string source, IViewContext viewContext, CancellationToken token)
        {
            IReadOnlyDictionary<string, object> dict = new Dictionary<string, object> ()
            {
                { "ftueName", name },
                { "avatarType", Avatar.UserAvatarConverter.GetStringValue (avatar.Type) },
                { "avatarId", avatar.Id },
                { "flag", flag }
            };

            return SetDataWithRetryAsync (dict, source, viewContext, token);
        }

        /// <summary>
        /// Same as the overload above but without a name, so only the avatar and the flag are sent.
        /// </summary>
        public Task<SetProfileDataResult> SetInitialProfileAsync (Avatar.Models.UserAvatarModel avatar, string flag, string source, IViewContext viewContext, CancellationToken token)
        {
            IReadOnlyDictionary<string, object> dict = new Dictionary<string, object> ()
            {
                { "avatarType", Avatar.UserAvatarConverter.GetStringValue (avatar.Type) },
                { "avatarId", avatar.Id },
                { "flag", flag }
            };

            return SetDataWithRetryAsync (dict, source, viewContext, token);
        }

        /// <summary>
        /// Reduces the detailed result to Completed or Cancelled, based only on IsSuccessful.
        /// </summary>
        public async Task<IOperationResult> SetAccessLevelAsync (int accessLevel, string source, IViewContext viewContext, CancellationToken token)
        {
            SetProfileDataResult result = await SetDataAsync ("accessLevel", accessLevel, source, viewContext, token);
            return result.IsSuccessful ? OperationResult.Completed : OperationResult.Cancelled;
        }

        /// <summary>
        /// Returns the server's success flag; a request that does not complete gives an empty
        /// result.
        /// </summary>
        public async Task<OperationResult<bool>> UpdateEmailAsync (string email, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<UpdateEmailResponse> response = await _strategyBuilder.Invoke ()
                .ShowConnectionLostPopupIfNoInternet (viewContext, token)
                .ForSilentRequest (104003)
                .Build<UpdateEmailResponse> ()
                .ExecuteAsync (() => _userApi.UpdateEmailAsync (email), token);

            if (response.IsCompleted)
            {
                UpdateEmailResponse responseResult = response.Result;

                // When the server asks the client to wait, the cooldown end is stored as the
                // response timestamp plus the delay. For example, 12:00:00 with retryAfterSeconds
                // 90 gives 12:01:30. A zero or negative delay leaves the stored timeout unchanged.
                if (responseResult.retryAfterSeconds > 0)
                {
                    _userProfileSettings.EditEmailRestrictionTimeout = responseResult.Timestamp.AddSeconds (responseResult.retryAfterSeconds);
                }

                return new OperationResult<bool> (responseResult.success);
            }

            return new OperationResult<bool> ();
        }

        /// <summary>
        /// Checks a name without saving it by sending a one-entry customName dictionary to the
        /// validator endpoint. A cancelled request yields a ValidateNameDataResult built from false
        /// and null.
        /// </summary>
        public async Task<ValidateNameDataResult> ValidateNameAsync (string name, string source, IViewContext viewContext, CancellationToken token)
        {
            Dictionary<string, object> dict = new Dictionary<string, object> (1)
            {
                { "customName", name }
            };

            UserProfileValidatorRequest request = new UserProfileValidatorRequest ()
            {
                data = dict
            };

            OperationResult<UserProfileValidatorResponse> response = await _strategyBuilder.Invoke ()
                .ShowConnectionLostPopupIfNoInternet (viewContext, token)
                .ShowErrorPopupIfRecoverableException (104005, viewContext, token)
                .Build<UserProfileValidatorResponse> ()
                .ExecuteAsync (() => _userProfileApi.ValidateProfileAsync (request, 104005), token);

            return response.IsCancelled ?
                new ValidateNameDataResult (false, null) :
                _dataConverter.ToValidateNameDataResult (response.Result);
        }

        /// <summary>
        /// Has no strategy of its own; it runs inside GetEditProfileAsync's strategy and then
        /// converts the reward DTO to a model.
        /// </summary>
        private async Task<RewardModel> GetEmailRewardsAsync ()
        {
            GetEmailVerificationRewardResponse response = await _userApi.GetEmailVerificationRewardAsync ();
            return RewardDataConverter.ToModel (response.reward);
        }

        /// <summary>
        /// Convenience form that wraps a single key and value in a one-entry dictionary.
        /// </summary>
        private Task<SetProfileDataResult> SetDataAsync (string key, object value, string source, IViewContext viewContext, CancellationToken token)
        {
            IReadOnlyDictionary<string, object> dict = new Dictionary<string, object> (1)
            {
                { key, value }
            };

            return SetDataAsync (dict, source, viewContext, token);
        }

        /// <summary>
        /// Shows a connection-lost popup without a retry and an error popup for recoverable
        /// failures. Cancellation maps to a result built from false and null; otherwise the
        /// converter interprets the server response. The request is created inside the lambda, so
        /// each execution builds a fresh request from the same dictionary.
        /// </summary>
        private async Task<SetProfileDataResult> SetDataAsync (IReadOnlyDictionary<string, object> dictionary, string source, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<SetUserProfileResponse> response = await _strategyBuilder.Invoke ()
                .ShowConnectionLostPopupIfNoInternet (viewContext, token)
                .ShowErrorPopupIfRecoverableException (104004, viewContext, token)
                .Build<SetUserProfileResponse> ()
                .ExecuteAsync (() => _userProfileApi.SetProfileDataAsync (new SetUserProfileRequest (dictionary, source)), token);

            return response.IsCancelled ?
                new SetProfileDataResult (false, null) :
                _dataConverter.ToSetProfileDataResult (response.Result);
        }

        /// <summary>
        /// Differs from SetDataAsync only in its connection-lost step, which offers a retry instead
        /// of just showing the popup.
        /// </summary>
        private async Task<SetProfileDataResult> SetDataWithRetryAsync (IReadOnlyDictionary<string, object> dictionary, string source, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<SetUserProfileResponse> response = await _strategyBuilder.Invoke ()
                .ShowConnectionLostPopupAndRetryIfNoInternet (viewContext, token)
                .ShowErrorPopupIfRecoverableException (104004, viewContext, token)
                .Build<SetUserProfileResponse> ()
                .ExecuteAsync (() => _userProfileApi.SetProfileDataAsync (new SetUserProfileRequest (dictionary, source)), token);

            return response.IsCancelled ?
                new SetProfileDataResult (false, null) :
                _dataConverter.ToSetProfileDataResult (response.Result);
        }

        /// <summary>
        /// Passes the same numeric code that GetEditProfileAsync gives its error popup.
        /// </summary>
        private Task<GetUserProfileResponse> GetProfileUserWithDefaultNameInfoAsync ()
        {
            return _userProfileApi.GetProfileAsync (104002);
        }

        /// <summary>
        /// Fetches and converts the profile config. Like the reward fetch, it relies on the
        /// caller's strategy for error handling.
        /// </summary>
        private async Task<UserProfileConfigModel> GetConfigAsync ()
        {
            GetUserProfileConfigResponse response = await _userProfileApi.GetProfileConfigAsync ();
            return _dataConverter.ToUserProfileConfigModel (response);
        }

        private readonly IUserProfileApi _userProfileApi;
        private readonly IUserApi _userApi;
        private readonly IUserProfileDataConverter _dataConverter;
        /// <summary>
        /// Invoked once per request to get a builder, so each request configures its own strategy
        /// steps.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilder;
        private readonly GameSession _gameSession;
        private readonly IUserProfileSettings _userProfileSettings;
    }
}
