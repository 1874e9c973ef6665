/*
 * Declares the asynchronous profile calls: fetching config and profile, setting profile data and
 * validating it. Two of the four calls take an int errorCode alongside their input.
 */
using Monosyne;
using System.Threading.Tasks;
using BB.Features.Communication.User.Model;

namespace BB.Features.Communication.User
{
    /// <summary>
    /// The high-level API object for user profile.
    /// </summary>
    public interface IUserProfileApi
    {
        Task<GetUserProfileConfigResponse> GetProfileConfigAsync();

        Task<GetUserProfileResponse> GetProfileAsync(int errorCode);

        Task<SetUserProfileResponse> SetProfileDataAsync(SetUserProfileRequest value);

        Task<UserProfileValidatorResponse> ValidateProfileAsync(UserProfileValidatorRequest value, int errorCode);
    }
}
