/*
 * Maps user profile responses into models, with one method per response type: the profile, the
 * profile config, a profile set result and a name validation result.
 */
using BB.Features.Communication.User.Model;
using BB.Features.User.Models;

namespace BB.Features.User
{
    public interface IUserProfileDataConverter
    {
        UserProfileModel ToUserProfileModel(GetUserProfileResponse response);

        UserProfileConfigModel ToUserProfileConfigModel(GetUserProfileConfigResponse response);

        SetProfileDataResult ToSetProfileDataResult(SetUserProfileResponse response);

        ValidateNameDataResult ToValidateNameDataResult(UserProfileValidatorResponse response);
    }
}
