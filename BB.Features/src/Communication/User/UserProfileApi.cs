/*
 * Calls the user profile service through the Zuul request conveyor, with one static address per
 * endpoint: the profile and config reads use constructor defaults, saving is a PUT with
 * authorization, and validation is a POST marked doesNotShowErrors. Each method awaits exactly one
 * conveyor call. Saving interprets the raw reply itself: an empty message means success, code -7
 * turns the validation data into a failed SetUserProfileResponse, and any other message throws
 * ApiResponseException.
 */
using System;
using ApiCommunication.Exceptions;
using Core.Http;
using Telrania.Http.Request;
using BB.Features.Communication.User.Model;
using BB.Features.Zuul;
using Monosyne.Actors.Base;
using Monosyne.Serialization.Serializers.Json;
using Monosyne.Threads.Extensions;
using Monosyne.Threads.Futures.Limited;
using XLog;
using BB.Features.Communication.Rewards;
using Newtonsoft.Json;
using Monosyne.Net.Http;
using BB.Features.Communication.Converters;
using BB.Features.Communication.User.Dto;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.CityEvents;
using BB.Features.Albums.Common.Communication;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.Communication.Gifts.Dto;

namespace BB.Features.Communication.User
{
    internal class UserProfileApi : IUserProfileApi
    {
        private const string ProfileEndPoint = "user-profile/v2/public/profile";
        private const string ConfigEndPoint = "user-profile/public/config";
        private const string ValidateProfilePoint = "user-profile/v2/public/profile/validate";

        /// <summary>
        /// Save reply code that SetProfileDataAsync maps to a failed result carrying validator
        /// errors instead of throwing.
        /// </summary>
        private const int InvalidValueErrorCode = -7;
        /// <summary>
        /// Error code attached to the ApiResponseException thrown for any save reply that is
        /// neither success nor -7.
        /// </summary>
        private const long UnknownHttpRequestErrorCode = 104004;

        private static readonly ZuulRpcAddress GetUserProfileConfigRpc = new ZuulRpcAddress(
            ConfigEndPoint);

        private static readonly ZuulRpcAddress GetUserProfileLinkRpc = new ZuulRpcAddress(
            ProfileEndPoint);

        /// <summary>
        /// Shares the profile endpoint with the read address but sends the request in the body via
        /// PUT with authorization.
        /// </summary>
        private static readonly ZuulRpcAddress SetUserProfileLinkRpc = new ZuulRpcAddress(
            ProfileEndPoint,
            RequestPlacement.Body,
            HttpMethod.PUT,
            usesAuthorization: true
        );

        /// <summary>
        /// Body POST to the validate endpoint, flagged so that the conveyor does not show its
        /// errors.
        /// </summary>
        private static readonly ZuulRpcAddress ValidateUserProfileLinkRpc = new ZuulRpcAddress(
            ValidateProfilePoint,
            RequestPlacement.Body,
            HttpMethod.POST,
            doesNotShowErrors: true
        );

        private readonly IZuulRequestConveyor _requestConveyor;

        public UserProfileApi(IZuulRequestConveyor requestConveyor)
        {
            _requestConveyor = requestConveyor;
        }

        public async Task<GetUserProfileResponse> GetProfileAsync(int errorCode)
        {
            return await _requestConveyor.MakeRequestAsync<GetUserProfileResponse>(GetUserProfileLinkRpc);
        }

        public async Task<GetUserProfileConfigResponse> GetProfileConfigAsync()
        {
            return await _requestConveyor.MakeRequestAsync<GetUserProfileConfigResponse>(GetUserProfileConfigRpc);
        }

        /// <summary>
        /// The request is passed as a factory that returns the same value object each time.
        /// </summary>
        public async Task<SetUserProfileResponse> SetProfileDataAsync(SetUserProfileRequest value)
        {
            var setProfileDataResponse = await _requestConveyor.MakeRequestAsync<SetUserProfileRawResponse>(
                SetUserProfileLinkRpc,
                () => value);

            // An empty or null message counts as success, whatever the code field holds.
            if (string.IsNullOrEmpty(setProfileDataResponse.message))
            {
                return new SetUserProfileResponse(isSuccessful: true);
            }

            // Example: message set and code -7 gives IsSuccessful false with ValidationErrors
            // built from data.
            if (setProfileDataResponse.code == InvalidValueErrorCode)
            {
                return new SetUserProfileResponse(isSuccessful: false,
                    validationRespone: setProfileDataResponse.data);
            }

            // Reached when message is set and code is anything but -7, such as code 0 with any
            // message text.
            throw new ApiResponseException(SetUserProfileLinkRpc.RpcMethod, UnknownHttpRequestErrorCode);
        }

        /// <summary>
        /// Returns the raw validator reply as is; unlike saving, it does no message or code checks
        /// here.
        /// </summary>
        public async Task<UserProfileValidatorResponse> ValidateProfileAsync(UserProfileValidatorRequest value,
            int errorCode)
        {
            return await _requestConveyor.MakeRequestAsync<UserProfileValidatorResponse>(ValidateUserProfileLinkRpc,
                () => value);
        }
    }
}
namespace BB.Features.Communication.User
{
    /// <summary>
    /// Validator type names that can appear in FieldValidationResponse.validatorType and in the
    /// ValidationErrors arrays.
    /// </summary>
    public class ValidatorTypes
    {
        public const string CleanSpeak = "cleanSpeak";
        public const string Length = "length";
    }
}
