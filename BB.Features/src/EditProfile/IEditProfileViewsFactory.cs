/*
 * Internal factory for the edit profile views. Popups and the greeting tooltip are created
 * asynchronously with a token and come back wrapped in OperationResult, while the three template
 * views are created synchronously and returned bare. CreateBirthdatePopupAsync needs the
 * EditProfileResourceConfig that GetResourceConfigAsync yields, so that config must be fetched
 * first.
 */
namespace BB.Features.EditProfile
{
    using Core;
    using BB.Features.EditProfile.Avatar.Views;
    using BB.Features.EditProfile.Country.Views;
    using BB.Features.User.Avatar.Models;
    using BB.Features.User.Models;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.EditProfile.Birthday.Views;
    using BB.Features.EditProfile.Email.Views;
    using BB.Features.EditProfile.Models;
    using BB.Features.EditProfile.FirstTimeUserExperience.Views;
    using BB.Features.EditProfile.Gender.Views;
    using BB.Features.EditProfile.Name.Views;
    using BB.Features.EditProfile.Views;

    internal interface IEditProfileViewsFactory
    {
        Task<EditProfileResourceConfig> GetResourceConfigAsync(CancellationToken token);

        Task<OperationResult<IEditProfilePopup>> CreateEditProfilePopupAsync(EditProfileModel model, CancellationToken token);

        /// <summary>
        /// Takes the remaining edit count and maximum name length as ints, the same kinds of value
        /// that IEditNamePopup's SetEditsCountLeft and SetNameMaxLength accept.
        /// </summary>
        Task<OperationResult<IEditNamePopup>> CreateEditNamePopupAsync(int editsLeftCount, int maxLength, CancellationToken token);

        Task<OperationResult<IEditBirthdayPopup>> CreateBirthdatePopupAsync(EditProfileResourceConfig resourceConfig, BirthdayConfig birthdayConfig, CancellationToken token);

        Task<OperationResult<IEditGenderPopup>> CreateEditGenderPopupAsync(CancellationToken token);

        Task<OperationResult<IEditAvatarPopup>> CreateEditAvatarPopupAsync(CancellationToken token);

        Task<OperationResult<IEditCountryPopup>> CreateEditCountryPopupAsync(CancellationToken token);

        Task<OperationResult<ISetInitialProfilePopup>> CreateSetProfilePopupAsync(CancellationToken token);

        Task<OperationResult<IEditEmailPopup>> CreateEditEmailPopupAsync(CancellationToken token);

        Task<OperationResult<IEmailVerificationPopup>> CreateEmailVerificationPopupAsync(CancellationToken token);

        Task<OperationResult<INiceToMeetYouTooltip>> CreateNiceToMeetYouTooltipAsync(CancellationToken token);
        
        /// <summary>
        /// The avatar template comes in two variants, one for the edit profile picker and one for
        /// the initial set-up popup, both typed ISelectAvatarTemplateView.
        /// </summary>
        ISelectAvatarTemplateView CreateEditProfileAvatarTemplateView();

        ISelectAvatarTemplateView CreateSetProfileAvatarTemplateView();

        ISelectCountryTemplateView CreateEditProfileCountryTemplateView();
    }
}
