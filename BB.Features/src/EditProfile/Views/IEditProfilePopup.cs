/*
 * Main edit profile popup with a Unit result, raising Appeared and one argument-free event per
 * editable field. The owner pushes each field in: name, birthdate, gender, avatar with a frame id,
 * and country. The email can be shown plain, pending in a given color, verified, or as a reward
 * prompt with its amount.
 */
namespace BB.Features.EditProfile.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.User.Avatar.Models;
    using BB.Features.User.Models;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Utils;
    using System;

    public interface IEditProfilePopup : IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action Appeared;
        event Action EditNameButtonClicked;
        event Action EditBirthdayButtonClicked;
        event Action EditGenderButtonClicked;
        event Action EditAvatarButtonClicked;
        event Action EditCountryButtonClicked;
        event Action EditEmailButtonClicked;

        void SetName(string name);
        
        void SetBirthdate(UserBirthdayModel birthday);

        void SetGender(GenderType genderType);
        
        void SetAvatar(UserAvatarModel model, int frameId);

        void SetCountry(CountryModel country);
        
        void SetEmailVerificationRewardAmount(long amount);

        void SetEmailAddress(string address);

        void SetPendingEmailAddress(string address, Color color);

        void SetRewardEmailContent();

        void SetVerifiedEmailAddress(string address);
        
        /// <summary>
        /// Only the birthdate, name and email edit buttons can be enabled or disabled individually.
        /// </summary>
        void SetBirthdateButtonEnabled(bool enable);

        void SetNameButtonEnabled(bool enable);

        void SetEditEmailButtonEnabled(bool enabled);

    }
}
