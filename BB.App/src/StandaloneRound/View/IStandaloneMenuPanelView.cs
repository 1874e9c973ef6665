/*
 * Menu panel view for the standalone round that completes with a MenuPanelResult and implements
 * ICancallable. It raises one Boolean event per settings toggle (fullscreen, voice, music and
 * sound) and parameterless events for support and logout clicks.
 */
using System;
using BB.App.Panels.Side.Menu;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;

namespace BB.App.StandaloneRound.View
{
    internal interface IStandaloneMenuPanelView : IContentViewWithResult<MenuPanelResult>, IDisposableOwner, ICancallable
    {
        event Action<Boolean> FullscreenSettingChanged;
        event Action<Boolean> VoiceSettingChanged;
        event Action<Boolean> MusicSettingChanged;
        event Action<Boolean> SoundSettingChanged;
        event Action SupportClicked;
        event Action LogoutClicked;
        
        /// <summary>
        /// Each With method returns an IStandaloneMenuPanelView, so configuration calls can be
        /// chained, for example
        /// WithSoundEnabled(true).WithMusicEnabled(false).WithVersion(version).
        /// </summary>
        IStandaloneMenuPanelView WithFullscreen();
        IStandaloneMenuPanelView WithFullscreenEnabled(Boolean enabled);
        IStandaloneMenuPanelView WithSoundEnabled(Boolean enabled);
        IStandaloneMenuPanelView WithMusicEnabled(Boolean enabled);
        IStandaloneMenuPanelView WithVoiceEnabled(Boolean enabled);
        IStandaloneMenuPanelView WithVersion(String version);
        IStandaloneMenuPanelView WithConnectButton();
        IStandaloneMenuPanelView WithUserId(String id);
        IStandaloneMenuPanelView WithConnectGiftIcon();
    }
}
