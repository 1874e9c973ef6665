/*
 * Reduced side menu for the standalone tutorial that also ends with a MenuPanelResult and can be
 * cancelled. Setting toggles report new values through bool events, and every With method returns
 * the view so setup can be chained.
 */
using System;
using BB.App.Panels.Side.Menu;
using BB.Assets;
using BB.Controllers;

namespace BB.App.StandaloneTutorial.View
{
    interface IStandaloneMenuPanelView : IContentViewWithResult<MenuPanelResult>, ICancallable
    {
        event Action<bool> FullscreenSettingChanged;

        event Action<bool> VoiceSettingChanged;

        event Action<bool> MusicSettingChanged;

        event Action<bool> SoundSettingChanged;

        event Action SupportClicked;

        event Action LogoutClicked;

        event Action SecretClicked;

        IStandaloneMenuPanelView WithFullscreen();

        IStandaloneMenuPanelView WithFullscreenEnabled(bool enabled);

        IStandaloneMenuPanelView WithSoundEnabled(bool enabled);

        IStandaloneMenuPanelView WithMusicEnabled(bool enabled);

        IStandaloneMenuPanelView WithVoiceEnabled(bool enabled);

        IStandaloneMenuPanelView WithVersion(string version);

        /// <summary>
        /// The connect button and gift icon are opt-in setup steps here, not show and hide calls as
        /// in IMenuPanelView.
        /// </summary>
        IStandaloneMenuPanelView WithConnectButton();

        IStandaloneMenuPanelView WithUserId(string id);

        IStandaloneMenuPanelView WithConnectGiftIcon();
    }
}
