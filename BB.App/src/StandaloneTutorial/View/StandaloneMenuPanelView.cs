/*
 * Builds the standalone settings menu popup. The constructor finds the layout nodes by id and
 * hides four optional rows: HD mode, about, connect and fullscreen. It also wraps four toggle
 * buttons in ButtonAsCheckbox objects and relays their state changes and button clicks as view
 * events. Callers then configure the panel through chained With* methods, which reveal rows, set
 * checkbox states and fill text. The connect button closes the popup with a ConnectButtonClicked
 * result, while support and logout only raise events. Every fifth touch-up on the info area's
 * touch container raises SecretClicked.
 */
using System;
using BB.App.Panels.Side.Menu;
using BB.App.Panels.Side.Views;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Layouts;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.App.StandaloneTutorial.View
{
    internal class StandaloneMenuPanelView : Popup<MenuPanelResult>, IStandaloneMenuPanelView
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
        private readonly WidgetNode _touchCont;

        /// <summary>
        /// Counts touch-up events on the touch container and is reset to 0 after every fifth one.
        /// </summary>
        private int _secretAreaClicksAmount;
        /// <summary>
        /// Write-only: the X component becomes the progress bar's numeric value, and Y is ignored.
        /// </summary>
        public Vector2D Position { set { _progress.Numeric.Value = value.X; } }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<bool> FullscreenSettingChanged = _ => { };
        public event Action<bool> VoiceSettingChanged = _ => { };
        public event Action<bool> MusicSettingChanged = _ => { };
        public event Action<bool> SoundSettingChanged = _ => { };
        public event Action SupportClicked = () => { };
        public event Action LogoutClicked = () => { };
        public event Action SecretClicked = () => { };

        public StandaloneMenuPanelView(
            ContainerNode rootNode,
            ICommonSounds commonSounds,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Every lookup uses FindByIdAndVerify, so these ids must match the layout content
            // loaded for the root node.
            _progress = _rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            ControlNode panel = _progress.FindByIdAndVerify<ControlNode>("panel");
            LinearLayoutGroupNode content = panel
                .FindByIdAndVerify<ContainerNode>("content_container")
                .FindByIdAndVerify<LinearLayoutGroupNode>("content");
            _fullScreen = content.FindByIdAndVerify<BoundsLayoutElementNode>("fullscreen");
            ButtonNode fullScreenButton = _fullScreen.FindByIdAndVerify<ButtonNode>("fullscreen_btn");
            BoundsLayoutElementNode sound = content.FindByIdAndVerify<BoundsLayoutElementNode>("sound");
            // The voice and music rows are looked up only to reach their buttons and are not kept.
            ButtonNode voiceButton = content.FindByIdAndVerify<BoundsLayoutElementNode>("voice").FindByIdAndVerify<ButtonNode>("voice_btn");
            ButtonNode soundButton = sound.FindByIdAndVerify<ButtonNode>("sound_btn");
            ButtonNode musicButton = content.FindByIdAndVerify<BoundsLayoutElementNode>("music").FindByIdAndVerify<ButtonNode>("music_btn");
            BoundsLayoutElementNode info = content.FindByIdAndVerify<BoundsLayoutElementNode>("info");
            _version = info.FindByIdAndVerify<AbstractTextRendererNode>("version");
            _userId  = info.FindByIdAndVerify<AbstractTextRendererNode>("user_id");
            _connect = content.FindByIdAndVerify<BoundsLayoutElementNode>("connect");
            ButtonNode connectButton = _connect.FindByIdAndVerify<ButtonNode>("connect_btn");
            _connectGiftStates = _connect.FindByIdAndVerify<IControlComponentHolder>("connect_gift");
            // The hdMode and about rows are found only so they can be hidden below.
            BoundsLayoutElementNode hdMode = content.FindByIdAndVerify<BoundsLayoutElementNode>("hdmode");

            ButtonNode supportButton = content.FindByIdAndVerify<BoundsLayoutElementNode>("support").FindByIdAndVerify<ButtonNode>("support_btn");
            BoundsLayoutElementNode about = content.FindByIdAndVerify<BoundsLayoutElementNode>("about");
            ButtonNode logoutButton = content.FindByIdAndVerify<ButtonNode>("generic_logout_btn");
            _touchCont = info.FindByIdAndVerify<WidgetNode>("touch_cont");

            ControlNode fullScreenButtonCheck = fullScreenButton.FindByIdAndVerify<ControlNode>("check");
            ControlNode voiceButtonCheck = voiceButton.FindByIdAndVerify<ControlNode>("check");
            ControlNode soundButtonCheck = soundButton.FindByIdAndVerify<ControlNode>("check");
            ControlNode musicButtonCheck = musicButton.FindByIdAndVerify<ControlNode>("check");

            // All four rows start collapsed. WithFullscreen and WithConnectButton can reveal the
            // last two, but nothing in this class shows hdMode or about again.
            HideLayoutNode(hdMode);
            HideLayoutNode(about);
            HideLayoutNode(_connect);
            HideLayoutNode(_fullScreen);

            // Each checkbox gets two callbacks that switch its "check" child between the "on" and
            // "off" states, plus two sound callbacks.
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
            // Unlike the other three checkboxes, the sound checkbox passes an empty action as its
            // second sound callback, so one of its transitions plays no sound.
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

            // The lambdas read the event field each time they run, so subscribers added after
            // construction still receive changes.
            _fullScreenCheckbox.StateChange += s => FullscreenSettingChanged(s);
            _voiceCheckbox.StateChange += s => VoiceSettingChanged(s);
            _musicCheckbox.StateChange += s => MusicSettingChanged(s);
            _soundsCheckbox.StateChange += s => SoundSettingChanged(s);
            // Connect is the only button that closes the popup itself, passing its result to
            // DoClose instead of raising an event.
            connectButton.Clicked += () => DoClose(MenuPanelResult.ConnectButtonClicked);
            supportButton.Clicked += () => SupportClicked();
            logoutButton.Clicked += () => LogoutClicked();
            _touchCont.TouchEvent += OnTouchEvent;
            
            // The back button closing behaviour is delegated to the base class through
            // HandleCloseButton.
            HandleCloseButton(panel.FindByIdAndVerify<ButtonNode>("back"));
        }

        /// <summary>
        /// Each With* method returns this so calls can be chained while configuring the panel.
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
            // The text is prefixed, so WithVersion("1.2") displays "Version: 1.2".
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
        /// Turns preferred-size-from-real back on and makes the node visible. It does not reset the
        /// MinimumFromPreffered flag that HideLayoutNode sets.
        /// </summary>
        private static void ShowLayoutNode(BoundsLayoutElementNode node)
        {
            node.LayoutElement.PrefferedFromReal = true;
            node.Visible = true;
        }

        /// <summary>
        /// Setting an empty preferred size, tying the minimum size to it and no longer deriving
        /// preferred size from real size makes the row take no space in the linear layout, not just
        /// become invisible.
        /// </summary>
        private static void HideLayoutNode(BoundsLayoutElementNode node)
        {
            node.LayoutElement.PrefferedSize = Size.Empty;
            node.LayoutElement.MinimumFromPreffered = true;
            node.LayoutElement.PrefferedFromReal = false;
            node.Visible = false;
        }

        private void OnTouchEvent(WidgetNode widgetNode, AbstractTouchEvent abstractTouchEvent)
        {
            // Only UpEvent counts, and other touch events neither count nor reset the counter. The
            // prefix increment compares the new count, so after four ups the fifth makes it 5,
            // raises SecretClicked and resets the counter to 0.
            if (abstractTouchEvent is UpEvent && ++_secretAreaClicksAmount == 5)
            {
                SecretClicked();
                _secretAreaClicksAmount = 0;
            }
        }

    }
}
