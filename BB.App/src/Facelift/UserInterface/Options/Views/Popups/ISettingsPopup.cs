/*
 * Declares a cancellable settings popup with a Monosyne.Unit result: setup and checkbox methods
 * push values in, six Action<bool> events send changes out, one parameterless event reports an
 * info click, and SetInitialTab picks the opening tab.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Settings;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Options.Views.Popups
{
    public interface ISettingsPopup : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
    {
        /// <summary>
        /// Sound settings arrive as one SoundSettings object, while fullscreen and friend-request
        /// notifications each take a bool.
        /// </summary>
        void SetupSoundSettings(SoundSettings settings);
        void SetupFullscreen(bool shouldCheck);
        void SetupFriendRequestNotifications(bool shouldCheck);

        void SetMusicCheckboxState(bool shouldCheck);
        void SetSoundCheckboxState(bool shouldCheck);
        void SetVoiceCheckboxState(bool shouldCheck);

        event Action<bool> QualitySettingChanged;
        event Action<bool> FriendRequestNotificationSettingChanged;
        event Action<bool> FullscreenSettingChanged;

        event Action<bool> VoiceSettingChanged;
        event Action<bool> MusicSettingChanged;
        event Action<bool> SoundSettingChanged;

        event Action FriendRequestNotificationSoundInfoClicked;

        void SetInitialTab(FaceliftSettingsPopupTabs tab);
    }
}
