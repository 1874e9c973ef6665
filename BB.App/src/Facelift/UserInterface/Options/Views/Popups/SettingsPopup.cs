/*
 * Builds a two-tab settings popup. The general tab has music, sound, voice, fullscreen and quality
 * checkboxes. The notifications tab has a friend-request sound checkbox and an info button. Only
 * one tab screen sits in the shared placeholder at a time: switching tabs empties the placeholder,
 * inserts the chosen screen and moves the tab state holder to match. Each checkbox state change is
 * re-raised through its own public event, while the Setup and Set methods push known values into
 * the checkboxes.
 */
using System;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Settings;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views.Popups
{
    public partial class SettingsPopup : Popup<Unit>, ISettingsPopup
    {
        /// <summary>
        /// Container for whichever tab screen is shown; the tab openers clear and refill it.
        /// </summary>
        [NotNull]
        private readonly ContainerNode _placeholder;
        [NotNull]
        private readonly UiControl _generalScreen;
        [NotNull]
        private readonly ContainerNode _notificationsScreen;
        /// <summary>
        /// Marks the active tab; it is driven with the state names "general" and "notification",
        /// which must exist on "tabs_stm".
        /// </summary>
        [NotNull]
        private readonly IControlComponentHolder _tabsStates;
        [NotNull]
        private readonly ICommonSounds _commonSounds;
        [NotNull]
        private readonly ButtonAsCheckbox _musicCheckbox;
        [NotNull]
        private readonly ButtonAsCheckbox _soundCheckbox;
        [NotNull]
        private readonly ButtonAsCheckbox _voiceCheckbox;
        [NotNull]
        private readonly ButtonAsCheckbox _fullScreenCheckbox;
        [NotNull]
        private readonly ButtonAsCheckbox _friendRequestCheckbox;

        /// <summary>
        /// Every event starts with an empty handler, so the forwarding lambdas can invoke it
        /// without a null check even when nobody has subscribed.
        /// </summary>
        public event Action<bool> QualitySettingChanged = a => { };
        public event Action<bool> FriendRequestNotificationSettingChanged = a => { };
        public event Action<bool> FullscreenSettingChanged = a => { };
        public event Action<bool> VoiceSettingChanged = a => { };
        public event Action<bool> MusicSettingChanged = a => { };
        public event Action<bool> SoundSettingChanged = a => { };
        public event Action FriendRequestNotificationSoundInfoClicked = () => { };

        public SettingsPopup(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] ICommonSounds commonSounds,
            [NotNull] IOptionsViewFactory viewFactory)
            : base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;
            // The general screen comes from the view factory, while the notifications screen below
            // is loaded from content and is attached only when its tab opens.
            _generalScreen = viewFactory.CreateSettingsPopupGeneralContent();
            _notificationsScreen = contentManager.Load<ContainerNode>("content_notification.object");
            _placeholder = rootNode.FindByIdAndVerify<ContainerNode>("content_ph");

            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            // The general screen is attached up front, so it is what the popup shows before any
            // tab is chosen.
            _placeholder.AddChild(_generalScreen);

            var generalTabButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("general_btn");
            var notificationsTabButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("notification_btn");
            generalTabButton.Clicked += OnGeneralTabClicked;
            notificationsTabButton.Clicked += OnNotificationsTabClicked;
            _tabsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tabs_stm");

            // These lookups search each screen's own content rather than the root, because the
            // notifications screen is not yet in the popup's tree.
            var musicButton = _generalScreen.Content.FindByIdAndVerify<AbstractButtonNode>("music_btn");
            var fullScreenButton = _generalScreen.Content.FindByIdAndVerify<AbstractButtonNode>("full_screen_btn");
            var qualityButton = _generalScreen.Content.FindByIdAndVerify<AbstractButtonNode>("hd_btn");
            var voiceButton = _generalScreen.Content.FindByIdAndVerify<AbstractButtonNode>("voice_btn");
            var soundButton = _generalScreen.Content.FindByIdAndVerify<AbstractButtonNode>("sound_btn");
            var friendRequestButton = _notificationsScreen.FindByIdAndVerify<AbstractButtonNode>("friend_req_sound_btn");
            var infoButton = _notificationsScreen.FindByIdAndVerify<AbstractButtonNode>("info_btn");
            // The lambda reads the event at click time, so handlers subscribed after construction
            // are still reached.
            infoButton.Clicked += () => FriendRequestNotificationSoundInfoClicked();

            // The second argument decides whether unchecking plays the button sound; only the
            // sound checkbox passes false. The quality checkbox is kept only in a local, so no
            // method here can set its state.
            var qualityCheckbox = CreateCheckbox(qualityButton, true);
            _fullScreenCheckbox = CreateCheckbox(fullScreenButton, true);
            _friendRequestCheckbox = CreateCheckbox(friendRequestButton, true);
            _voiceCheckbox = CreateCheckbox(voiceButton, true);
            _soundCheckbox = CreateCheckbox(soundButton, false);
            _musicCheckbox = CreateCheckbox(musicButton, true);

            // Each StateChange value is passed straight to the matching public event, so
            // subscribers receive the checkbox's bool unchanged.
            qualityCheckbox.StateChange += s => QualitySettingChanged(s);
            _friendRequestCheckbox.StateChange += s => FriendRequestNotificationSettingChanged(s);
            _fullScreenCheckbox.StateChange += s => FullscreenSettingChanged(s);
            _voiceCheckbox.StateChange += s => VoiceSettingChanged(s);
            _soundCheckbox.StateChange += s => SoundSettingChanged(s);
            _musicCheckbox.StateChange += s => MusicSettingChanged(s);

            // Both screens are registered with the placeholder even though only one is attached at
            // a time.
            _placeholder.AddOwnership(_generalScreen.Content);
            _placeholder.AddOwnership(_notificationsScreen);

            HandleCloseButton(closeButton);
            HandleBackButton();
        }

        /// <summary>
        /// Copies the voice, sound and music flags from one SoundSettings value, each explicitly
        /// converted to bool; the Set...CheckboxState methods below update one checkbox each.
        /// </summary>
        public void SetupSoundSettings(SoundSettings settings)
        {
            _voiceCheckbox.State = (bool)settings.VoiceEnabled;
            _soundCheckbox.State = (bool)settings.SoundEnabled;
            _musicCheckbox.State = (bool)settings.MusicEnabled;
        }

        public void SetupFullscreen(bool shouldCheck)
        {
            _fullScreenCheckbox.State = shouldCheck;
        }

        public void SetupFriendRequestNotifications(bool shouldCheck)
        {
            _friendRequestCheckbox.State = shouldCheck;
        }

        public void SetMusicCheckboxState(bool shouldCheck)
        {
            _musicCheckbox.State = shouldCheck;
        }

        public void SetSoundCheckboxState(bool shouldCheck)
        {
            _soundCheckbox.State = shouldCheck;
        }

        public void SetVoiceCheckboxState(bool shouldCheck)
        {
            _voiceCheckbox.State = shouldCheck;
        }

        /// <summary>
        /// Any value other than General or Notifications throws ArgumentOutOfRangeException
        /// carrying the bad value.
        /// </summary>
        public void SetInitialTab(FaceliftSettingsPopupTabs tab)
        {
            switch (tab)
            {
                case FaceliftSettingsPopupTabs.General:
                    OpenGeneralTab();
                    return;
                case FaceliftSettingsPopupTabs.Notifications:
                    OpenNotificationsTab();
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(tab), tab, null);
            }
        }

        private void OnGeneralTabClicked()
        {
            OpenGeneralTab();
        }

        private void OnNotificationsTabClicked()
        {
            OpenNotificationsTab();
        }

        private void OpenGeneralTab()
        {
            // The parent check makes reopening the visible tab a no-op, so repeated clicks neither
            // rebuild the placeholder nor re-enter the tab state.
            if (_generalScreen.Content.Parent != _placeholder)
            {
                // Clearing first removes whichever screen was showing, leaving exactly one screen
                // in the placeholder.
                _placeholder.RemoveAllChildren();
                _placeholder.AddChild(_generalScreen.Content);
                _tabsStates.ToState("general");
            }
        }

        private void OpenNotificationsTab()
        {
            // Same guard as the general tab: nothing happens if the notifications screen is
            // already the placeholder's child.
            if (_notificationsScreen.Parent != _placeholder)
            {
                _placeholder.RemoveAllChildren();
                _placeholder.AddChild(_notificationsScreen);
                _tabsStates.ToState("notification");
            }
        }

        /// <summary>
        /// A checkbox over the button's "check" states; turning it off clicks only when
        /// soundWhenUnchecked is set (the sound checkbox stays silent, as in the menu panel).
        /// </summary>
        private ButtonAsCheckbox CreateCheckbox(AbstractButtonNode button, bool soundWhenUnchecked)
        {
            // Each checkbox button must contain a "check" state holder; the on and off callbacks
            // move it to "on" or "off", and the fourth argument is the shared button sound for
            // every checkbox.
            var check = button.FindByIdAndVerify<IControlComponentHolder>("check");
            return new ButtonAsCheckbox(button,
                () => check.ToState("on"),
                () => check.ToState("off"),
                _commonSounds.PlayButtonSound,
                soundWhenUnchecked ? _commonSounds.PlayButtonSound : () => { });
        }
    }
}
