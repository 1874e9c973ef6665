/*
 * Types for profile save and validation replies. UserProfileValidatorResponse adds message, code
 * and per-field validator results to the gateway error base, and SetUserProfileRawResponse reuses
 * it for the save call. SetUserProfileResponse is what callers get: a success flag and, on
 * failure, ValidationErrors mapping a field key to validator type names.
 */
using BB.Features.Zuul;
using System.Collections.Generic;
using BB.Features.Communication.User.Dto;
using BB.Utils;
using Monosyne.Net.Http;
using Monosyne.Serialization.Serializers.Json;
using Monosyne.Threads.Extensions;
using Monosyne.Charsets;
using XLog;

namespace BB.Features.Communication.User.Model
{
    /// <summary>
    /// Validator results per field, one list for customName and one for ftueName.
    /// </summary>
    public class UserProfileValidatorResponseData
    {
        public List<FieldValidationResponse> customName;
        public List<FieldValidationResponse> ftueName;
    }

    public class UserProfileValidatorResponse : GatewayZuulErrorResponse
    {
        public string message;
        public int code;
        public UserProfileValidatorResponseData data;
    }

    public class SetUserProfileRawResponse : UserProfileValidatorResponse
    {
    }

    public class SetUserProfileResponse
    {
        public readonly bool IsSuccessful;

        public readonly IDictionary<string, string[]> ValidationErrors;

        /// <summary>
        /// validationRespone may be null, and then a failure carries an empty error map.
        /// </summary>
        public SetUserProfileResponse(bool isSuccessful, UserProfileValidatorResponseData validationRespone = null)
        {
            IsSuccessful = isSuccessful;

            // On success ValidationErrors stays null, so callers must check IsSuccessful before
            // reading it.
            if (isSuccessful)
            {
                return;
            }

            // On failure the map always exists, even when no validator list is present.
            ValidationErrors = new Dictionary<string, string[]>();

            // Example: customName holding one entry with validatorType "length" gives
            // ValidationErrors["customName"] = ["length"].
            if (validationRespone != null && !validationRespone.customName.IsNullOrEmpty())
            {
                ValidationErrors.Add("customName", validationRespone.customName.SelectArray(x => x.validatorType));
            }

            if (validationRespone != null && !validationRespone.ftueName.IsNullOrEmpty())
            {
                // ftueName results are stored under the "customName" key as well.
                ValidationErrors.Add("customName", validationRespone.ftueName.SelectArray(x => x.validatorType));
            }
        }
    }
}
