/*
 * User profile calls: fetching the profile and the edit-profile data, setting single fields, the
 * initial profile or the access level, updating the email, and validating a name. Every call is
 * asynchronous and takes a cancellation token. Every Set call takes a source string and a view
 * context, and all of them except SetAccessLevelAsync return a SetProfileDataResult.
 */
using BB.Controllers;
using BB.Features.Communication.User.Model;
using BB.Features.Communication.User.Dto;
using BB.Features.EditProfile.Models;
using BB.Features.User.Models;
using BB.Features.User.Avatar.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.User.Communication
{
    public interface IUserProfileCommunicationService
    {
        #region Public Methods

        /// <summary>
        /// This is the only call here that takes no view context.
        /// </summary>
        Task<OperationResult<UserProfileModel>> GetUserProfileAsync(CancellationToken token);

        Task<OperationResult<EditProfileModel>> GetEditProfileAsync(IViewContext viewContext, CancellationToken token);

        Task<SetProfileDataResult> SetNameAsync(string name, string source, IViewContext viewContext, CancellationToken token);

        Task<SetProfileDataResult> SetBirthdayAsync(UserBirthdayModel birthday, string source, IViewContext viewContext, CancellationToken token);

        Task<SetProfileDataResult> SetGenderAsync(GenderType genderType, string source, IViewContext viewContext, CancellationToken token);

        Task<SetProfileDataResult> SetAvatarAsync(UserAvatarModel avatar, string source, IViewContext viewContext, CancellationToken token);

        Task<SetProfileDataResult> SetCountryAsync(CountryModel country, string source, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// The two SetInitialProfileAsync overloads differ only in the name. This one sends the
        /// name, avatar and flag together, while the next one leaves the name out.
        /// </summary>
        Task<SetProfileDataResult> SetInitialProfileAsync(string name, UserAvatarModel avatar, string flag, string source, IViewContext viewContext, CancellationToken token);

        Task<SetProfileDataResult> SetInitialProfileAsync(UserAvatarModel avatar, string flag, string source, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// It returns a plain IOperationResult rather than a SetProfileDataResult, so there is no
        /// profile data result to inspect.
        /// </summary>
        Task<IOperationResult> SetAccessLevelAsync(int accessLevel, string source, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// Unlike the Set calls, it takes no source string, and its operation result carries a
        /// bool.
        /// </summary>
        Task<OperationResult<bool>> UpdateEmailAsync(string email, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// Validation has its own result type, ValidateNameDataResult, distinct from the one the
        /// setters return.
        /// </summary>
        Task<ValidateNameDataResult> ValidateNameAsync(string name, string source, IViewContext viewContext, CancellationToken token);

        #endregion
    }
}
