/*
 * Internal birthday popup that is also a date picker component and yields a UserBirthdayModel
 * result; SetDateButtonClicked carries the chosen date. EnableSetButton toggles the set button
 * through one boolean, and SetupScrollBehavior passes two float scroll settings.
 */
namespace BB.Features.EditProfile.Birthday.Views
{
    using System;
    using ContentSystem.Scenes;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Common.DatePicker.Views;
    using BB.Features.EditProfile.Views;
    using BB.Features.User.Models;

    internal interface IEditBirthdayPopup : IContentViewWithResult<UserBirthdayModel>, IContentView, IDisposableOwner, IDisposable, ICancallable, IDatePickerComponent
    {
        event Action Appeared;
        
        event Action<UserBirthdayModel> SetDateButtonClicked;
        
        /// <summary>
        /// Shared confirmation tooltip type, also exposed by the name popup.
        /// </summary>
        IEditProfileConfirmationTooltipComponent ConfirmationTooltipComponent { get; }

        void EnableSetButton(bool enable);

        void SetupScrollBehavior(float accelEpsilon, float damping);
    }
}
