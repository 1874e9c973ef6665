/*
 * Gender popup yielding a GenderType. GenderSelected reports each pick with its value,
 * ConfirmationButtonClicked carries none, and SetGender sets the shown selection.
 */
namespace BB.Features.EditProfile.Gender.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.User.Models;
    using ContentSystem.Scenes;
    using System;

    public interface IEditGenderPopup : IContentViewWithResult<GenderType>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action Appeared;
        event Action ConfirmationButtonClicked;

        event Action<GenderType> GenderSelected;

        void SetGender(GenderType gender);
    }
}
