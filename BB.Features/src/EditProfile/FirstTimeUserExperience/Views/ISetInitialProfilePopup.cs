/*
 * First-time profile popup that yields a boolean result and combines avatar choice with name and
 * country entry. SetButtonClicked delivers the typed name together with the chosen avatar. Rows,
 * Columns and SupportedAvatars match the avatar factory's inputs, and SetDataModel takes its
 * output. The owner also sets the name or its watermark, the country flag string and maximum
 * length, and shows length or CleanSpeak errors.
 */
namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.EditProfile.Avatar.Models;
    using BB.Features.User.Avatar.Models;
    using ContentSystem.Scenes;
    using System;
    using System.Collections.Generic;

    public interface ISetInitialProfilePopup : IContentViewWithResult<bool>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action<string, UserAvatarModel> SetButtonClicked;
        event Action CloseButtonClicked;

        event Action SocialConnectClicked;

        event Action EditCountryClicked;
        
        event Action Appeared;

        int Rows { get; }

        int Columns { get; }

        IReadOnlyList<UserAvatarModel> SupportedAvatars { get; }

        void SetDataModel(SelectAvatarDataModel model);

        void SetName(string name);

        void SetCountry(string countryFlag);

        void SetNameMaxLength(int maxLength);

        void ShowNameMinLengthError(int minLength);

        void ShowNameCleanSpeakError();

        void SetNameAsWatermark(string name);
        
        /// <summary>
        /// The popup only exposes a way to disable the set button, with no matching enable call.
        /// </summary>
        void DisableSetButton();
    }
}
