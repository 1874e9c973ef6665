/*
 * Declares a cancellable options view with a Monosyne.Unit result, eight button components, events
 * for sending logs and being shown, and string setters for user id and version.
 */
using System;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IOptionsView : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
    {
        event Action SendLogsClicked;
        event Action OptionsShown;

        IGiftCenterButtonComponent GiftCenterButton { get; }
        ISocialConnectButtonComponent SocialConnectButton { get; }
        IFollowUsButtonComponent FollowUsButton { get; }
        IAboutButtonComponent AboutButton { get; }

        ISupportButtonComponent SupportButton { get; }
        ISlotsArenaButtonComponent SlotsArenaButton { get; }
        ISettingsButtonComponent SettingsButton { get; }
        IOneRewardButtonComponent OneRewardButton { get; }

        void CloseOptions();
        void SetUserId(string userId);
        void SetVersion(string version);
        /// <summary>
        /// No matching show method exists, so through this interface the back-to-map button can
        /// only be hidden.
        /// </summary>
        void HideBackToMapButton();
    }
}
