/*
 * Drives the standalone side menu popup. The constructor locates the panel's nodes by id,
 * collapses the optional rows (HD mode, about, connect, fullscreen) and wraps the four setting
 * buttons as checkboxes whose toggles raise view events. Callers then configure the panel through
 * chained With methods that reveal rows, set checkbox states or fill in text. Only the connect
 * button closes the popup with a result; the support and logout buttons raise events and leave the
 * popup open.
 */
using BB.App.Panels.Side.Menu;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.StandaloneRound.View;

internal class StandaloneMenuPanelView : Assets.Popup<MenuPanelResult>, IStandaloneMenuPanelView
{
    private readonly ProgressBarNode _progress;

    private readonly BoundsLayoutElementNode _fullScreen;

    private readonly BoundsLayoutElementNode _connect;
    private readonly IControlComponentHolder _connectGiftStates;

    private readonly ButtonAsCheckbox _fullScreenCheckbox;
    private readonly ButtonAsCheckbox _voiceCheckbox;
    private readonly ButtonAsCheckbox _musicCheckbox;
    private readonly ButtonAsCheckbox _soundsCheckbox;

    private readonly AbstractTextRendererNode _version;

    private readonly AbstractTextRendererNode _userId;

    public StandaloneMenuPanelView(
        ContainerNode rootNode,
        ICommonSounds commonSounds,
        IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
        // Every lookup is verified, so a node missing from the loaded layout fails during
        // construction rather than when it is first used; the lookups descend progress, then
        // panel, then content_container, then content.
        _progress = _rootNode.FindById<ProgressBarNode>("progress").VerifyElementNotNull("progress");

        var panelContainerNode =
            _progress.FindById<ControlNode>("panel").VerifyElementNotNull("panel");
        var contentPanel =
            panelContainerNode.FindById<ContainerNode>("content_container").VerifyElementNotNull("content_container")
                .FindById<LinearLayoutGroupNode>("content").VerifyElementNotNull("content");

        _fullScreen =
            contentPanel.FindById<BoundsLayoutElementNode>("fullscreen").VerifyElementNotNull("fullscreen");

        var fullScreenButton =
            _fullScreen.FindById<ButtonNode>("fullscreen_btn").VerifyElementNotNull("fullscreen_btn");

        var soundElement =
            contentPanel.FindById<BoundsLayoutElementNode>("sound").VerifyElementNotNull("sound");

        var voiceButton =
            contentPanel.FindById<BoundsLayoutElementNode>("voice").VerifyElementNotNull("voice")
                .FindById<ButtonNode>("voice_btn").VerifyElementNotNull("voice_btn");

        var soundButton =
            soundElement.FindById<ButtonNode>("sound_btn").VerifyElementNotNull("sound_btn");

        var musicButton =
            contentPanel.FindById<BoundsLayoutElementNode>("music").VerifyElementNotNull("music")
                .FindById<ButtonNode>("music_btn").VerifyElementNotNull("music_btn");

        var infoElement = contentPanel.FindById<BoundsLayoutElementNode>("info").VerifyElementNotNull("info");

        _version = infoElement.FindById<AbstractTextRendererNode>("version").VerifyElementNotNull("version");
        _userId = infoElement.FindById<AbstractTextRendererNode>("user_id").VerifyElementNotNull("user_id");

        _connect = contentPanel.FindById<BoundsLayoutElementNode>("connect").VerifyElementNotNull("connect");

        var connectButton = _connect.FindById<ButtonNode>("connect_btn").VerifyElementNotNull("connect_btn");

        _connectGiftStates = _connect.FindByIdAndVerify<IControlComponentHolder>("connect_gift");

        var hdModeElement =
            contentPanel.FindById<BoundsLayoutElementNode>("hdmode").VerifyElementNotNull("hdmode");

        var supportButton =
            contentPanel.FindById<BoundsLayoutElementNode>("support").VerifyElementNotNull("support");

        var supportButtonNode = supportButton.FindById<ButtonNode>("support_btn").VerifyElementNotNull("support_btn");

        var aboutElement =
            contentPanel.FindById<BoundsLayoutElementNode>("about").VerifyElementNotNull("about");

        var logoutButtonNode = contentPanel.FindByIdAndVerify<ButtonNode>("generic_logout_btn");

        var fullScreenButtonCheck =
            fullScreenButton.FindById<ControlNode>("check").VerifyElementNotNull("check");

        var voiceButtonCheck =
            voiceButton.FindById<ControlNode>("check").VerifyElementNotNull("check");

        var soundButtonCheck =
            soundButton.FindById<ControlNode>("check").VerifyElementNotNull("check");

        var musicButtonCheck =
            musicButton.FindById<ControlNode>("check").VerifyElementNotNull("check");

        // These rows start collapsed. Only fullscreen and connect can be shown again through
        // WithFullscreen and WithConnectButton, while hdmode and about stay hidden for the popup's
        // lifetime.
        HideLayoutNode(hdModeElement);
        HideLayoutNode(aboutElement);
        HideLayoutNode(_connect);
        HideLayoutNode(_fullScreen);

        // Each checkbox gets two actions that switch its check node between the "on" and "off"
        // states, followed by two sound callbacks.
        _fullScreenCheckbox = new ButtonAsCheckbox(
            fullScreenButton,
            () => fullScreenButtonCheck.ToState("on"),
            () => fullScreenButtonCheck.ToState("off"),
            commonSounds.PlayButtonSound,
            commonSounds.PlayButtonSound);

        _voiceCheckbox = new ButtonAsCheckbox(
            voiceButton,
            () => voiceButtonCheck.ToState("on"),
            () => voiceButtonCheck.ToState("off"),
            commonSounds.PlayButtonSound,
            commonSounds.PlayButtonSound);

        // Unlike the other three checkboxes, the sound checkbox passes an empty action as its last
        // sound callback instead of the button sound.
        _soundsCheckbox = new ButtonAsCheckbox(
            soundButton,
            () => soundButtonCheck.ToState("on"),
            () => soundButtonCheck.ToState("off"),
            commonSounds.PlayButtonSound,
            () => { });

        _musicCheckbox = new ButtonAsCheckbox(
            musicButton,
            () => musicButtonCheck.ToState("on"),
            () => musicButtonCheck.ToState("off"),
            commonSounds.PlayButtonSound,
            commonSounds.PlayButtonSound);

        // Each lambda reads the event field when it is invoked, so handlers added to these events
        // after construction are still called; subscribing the event's current delegate directly
        // would capture only the no-op initializer.
        _fullScreenCheckbox.StateChange += s => FullscreenSettingChanged(s);
        _voiceCheckbox.StateChange += s => VoiceSettingChanged(s);
        _musicCheckbox.StateChange += s => MusicSettingChanged(s);
        _soundsCheckbox.StateChange += s => SoundSettingChanged(s);

        // Connect closes the popup with ConnectButtonClicked as its result, while support and
        // logout only notify subscribers.
        connectButton.Clicked += () => DoClose(MenuPanelResult.ConnectButtonClicked);
        supportButtonNode.Clicked += () => SupportClicked();
        logoutButtonNode.Clicked += () => LogoutClicked();

        // Wires the back button inside the panel container through the base popup's close
        // handling.
        HandleCloseButton(panelContainerNode.FindByIdAndVerify<ButtonNode>("back"));
    }

    /// <summary>
    /// Only the X component is used, written as the progress node's numeric value; the Y component
    /// is ignored.
    /// </summary>
    public Vector2D Position { set => _progress.Numeric.Value = value.X; }

    /// <summary>
    /// Each event starts with a no-op handler, so the forwarding lambdas above can invoke it before
    /// anyone subscribes without a null check.
    /// </summary>
    public event Action<bool> FullscreenSettingChanged = _ => { };
    
    public event Action<bool> VoiceSettingChanged = _ => { };
    
    public event Action<bool> MusicSettingChanged = _ => { };
    
    public event Action<bool> SoundSettingChanged = _ => { };
    
    public event Action SupportClicked = () => { };
    
    public event Action LogoutClicked = () => { };

    /// <summary>
    /// Each With method returns this, so a caller can chain, for example,
    /// WithVersion(v).WithUserId(id).WithConnectButton() in one expression.
    /// </summary>
    public IStandaloneMenuPanelView WithFullscreen()
    {
        ShowLayoutNode(_fullScreen);
        return this;
    }

    public IStandaloneMenuPanelView WithFullscreenEnabled(bool enabled)
    {
        _fullScreenCheckbox.State = enabled;
        return this;
    }

    public IStandaloneMenuPanelView WithVersion(string version)
    {
        _version.SetText($"Version: {version}");
        return this;
    }

    public IStandaloneMenuPanelView WithConnectButton()
    {
        ShowLayoutNode(_connect);
        return this;
    }

    public IStandaloneMenuPanelView WithConnectGiftIcon()
    {
        _connectGiftStates.ToState("with_gift");
        return this;
    }

    public IStandaloneMenuPanelView WithSoundEnabled(bool enabled)
    {
        _soundsCheckbox.State = enabled;
        return this;
    }

    public IStandaloneMenuPanelView WithMusicEnabled(bool enabled)
    {
        _musicCheckbox.State = enabled;
        return this;
    }

    public IStandaloneMenuPanelView WithVoiceEnabled(bool enabled)
    {
        _voiceCheckbox.State = enabled;
        return this;
    }

    public IStandaloneMenuPanelView WithUserId(string id)
    {
        _userId.SetText($"User ID: {id}");
        return this;
    }

    /// <summary>
    /// Lets the layout size the row from its real content again and makes it visible.
    /// MinimumFromPreffered, set to true while the row was hidden, stays true.
    /// </summary>
    private static void ShowLayoutNode(BoundsLayoutElementNode node)
    {
        node.LayoutElement.PrefferedFromReal = true;
        node.Visible = true;
    }

    /// <summary>
    /// Collapses the row so the linear layout gives it no space: the preferred size becomes empty,
    /// the minimum follows that empty preferred size, and preferred size stops being derived from
    /// the real size, which would otherwise restore it.
    /// </summary>
    private static void HideLayoutNode(BoundsLayoutElementNode node)
    {
        node.LayoutElement.PrefferedSize = Size.Empty;
        node.LayoutElement.MinimumFromPreffered = true;
        node.LayoutElement.PrefferedFromReal = false;
        node.Visible = false;
    }
}
