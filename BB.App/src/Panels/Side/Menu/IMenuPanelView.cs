/*
 * Side menu panel that ends with a MenuPanelResult and can be cancelled. Setting toggles report
 * their new value through bool events, while support, logout, secret, personalized ads off and
 * panel shown are plain events. The With methods return IMenuPanelView so setup calls can be
 * chained; the Show and Hide methods, WithGiftCount and WithTournamentRounds return nothing.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Bonus.BingoPoints;
using BB.Features.User.Avatar.Views;
using BB.Features.VipChat.Views;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Menu
{
    public interface IMenuPanelView : IContentViewWithResult<MenuPanelResult>, ICancallable
    {
        event Action<bool> FullscreenSettingChanged;

        event Action<bool> VoiceSettingChanged;

        event Action<bool> MusicSettingChanged;

        event Action<bool> SoundSettingChanged;

        event Action<bool> FriendRequestNotificationSettingChanged;

        event Action SupportClicked;

        event Action LogoutClicked;

        event Action SecretClicked;

        /// <summary>
        /// Only turning personalized ads off is an event here; turning them on comes back as
        /// MenuPanelResult.PersonalizedAdsToggleOnClicked.
        /// </summary>
        event Action PersonalizedAdsToggleOffClicked;

        event Action PanelShowed;

        /// <summary>
        /// Gets unread messages component.
        /// </summary>
        IVipChatUnreadMessagesComponent UnreadMessagesComponent { get; }

        /// <summary>
        /// Current toggle state; SetPersonalizedAdsCheckboxState and ShowPersonalizedAdsMenuItem
        /// set it from a ccpaAccepted flag.
        /// </summary>
        bool IsPersonalizedAdsToggleTurnedOn { get; }

        /// <summary>
        /// The music, sound and voice checkboxes are exposed directly, alongside their bool change
        /// events.
        /// </summary>
        ButtonAsCheckbox MusicCheckbox { get; }

        ButtonAsCheckbox SoundCheckbox { get; }

        ButtonAsCheckbox VoiceCheckbox { get; }

        /// <summary>
        /// Gets slots container.
        /// </summary>
        ContainerNode SlotsPlaceholder { get; }

        IMenuPanelView WithLevel(long level);

        IMenuPanelView WithLevelProgress(float progress);

        IMenuPanelView WithUserId(string id);

        IMenuPanelView WithVersion(string version);

        IMenuPanelView WithFullscreen();

        IMenuPanelView WithFullscreenEnabled(bool enabled);

        IMenuPanelView WithVoiceEnabled(bool enabled);

        IMenuPanelView WithMusicEnabled(bool enabled);

        IMenuPanelView WithSoundEnabled(bool enabled);

        IMenuPanelView WithFriendRequestNotificationEnabled(bool enabled);

        IMenuPanelView WithGiftCenter();

        IMenuPanelView WithUserAvatar(UserAvatarViewModel model);

        IMenuPanelView WithRoomName(string roomName);

        IMenuPanelView WithoutLogout();

        IMenuPanelView WithBingoPoints(BingoPointsInfo bingoPoints);

        /// <summary>
        /// Unlike most With methods this returns void, so it has to end a setup chain.
        /// </summary>
        void WithGiftCount(int count);

        void WithTournamentRounds(int count);

        void HideBingoPoints();

        void HideTournament();

        void ShowTournament();

        void ShowVipChatBox();

        void HideVipChatBox();

        void HideReturnToMapButton();

        void ShowReturnToMapButton();

        void HideInventoryButton();

        void ShowInventoryButton();

        void ShowConnectButton();

        void HideConnectButton();

        void ShowConnectGiftIcon();

        void ShowSlots();

        void HideSlots();

        /// <summary>
        /// isInGame switches the panel between its in-game and out-of-game modes.
        /// </summary>
        void SetMenuMode(bool isInGame);

        void SetPersonalizedAdsCheckboxState(bool ccpaAccepted);

        void HidePersonalizedAdsMenuItem();

        void ShowPersonalizedAdsMenuItem(bool ccpaAccepted);
    }
}
