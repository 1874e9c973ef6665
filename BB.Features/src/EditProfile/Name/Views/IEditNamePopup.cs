/*
 * Internal name edit popup yielding the new name as a string. SetButtonClicked carries no value,
 * so GetName is the way to read the entered name. The owner sets the name or its watermark, the
 * edits left and the maximum length, shows minimum-length or CleanSpeak errors and clears them
 * with CleanErrorContent.
 */
namespace BB.Features.EditProfile.Name.Views
{
    using ContentSystem.Scenes;
    using System;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.EditProfile.Views;

    internal interface IEditNamePopup : IContentViewWithResult<string>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action Appeared;
        
        event Action SetButtonClicked;

        IEditProfileConfirmationTooltipComponent ConfirmationTooltipComponent { get; }

        void SetName(string name);

        void SetEditsCountLeft(int editsLeft);

        string GetName();

        void CleanErrorContent();

        void ShowMinLengthError(int minLength);

        void SetNameMaxLength(int maxLength);

        void ShowCleanSpeakError();

        void SetNameAsWatermark(string name);

        void DisableSetButton();
    }
}
