/*
 * Shows the settings popup and keeps it in two-way sync with the sound settings, fullscreen and
 * friend-request notifications. OnStart creates the popup, seeds it from current settings and the
 * initial tab, then subscribes to the popup's toggle events and to the sound settings' value
 * changes before awaiting the popup and completing. Popup toggles write to the settings and send a
 * changeToggles instrumentation event, while sound setting changes made elsewhere are pushed back
 * to the checkboxes. OnStop unsubscribes everything and disposes the popup.
 */
using BB.Utils;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Environment;
using BB.Features.Settings;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Bsn;
using BB.Features.Bsn.Notifications;

namespace BB.App.Facelift.UserInterface.Options
{
	public class SettingsPopupController : ControllerWithResultBase
	{
		#region Dependencies

		/// <summary>
		/// Tab chosen by the caller: General from a button click, or the tab carried by the
		/// open-settings event.
		/// </summary>
		private readonly FaceliftSettingsPopupTabs _initialPopupTab;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IOptionsViewFactory _viewFactory;
		private readonly SoundSettings _soundSettings;
		private readonly IBsnNotificationsSettings _bsnNotificationsSettings;
		private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
		private readonly IFullScreen _fullScreen;
		private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

		#endregion

		#region Variables

		/// <summary>
		/// Set after creation and cleared in OnStop; null means there is nothing to unsubscribe or
		/// dispose.
		/// </summary>
		private ISettingsPopup _popup;

		#endregion

		#region Constructors

		public SettingsPopupController(FaceliftSettingsPopupTabs initialPopupTab, IShowPopupCommand showPopupCommand, IOptionsViewFactory viewFactory, SoundSettings soundSettings, IBsnNotificationsSettings bsnNotificationsSettings, IGameInstrumentationFacade gameInstrumentationFacade, IFullScreen fullScreen, IBingoSocialNetworkSettings bingoSocialNetworkSettings)
		{
			_initialPopupTab = initialPopupTab;
			_showPopupCommand = showPopupCommand;
			_viewFactory = viewFactory;
			_soundSettings = soundSettings;
			_bsnNotificationsSettings = bsnNotificationsSettings;
			_gameInstrumentationFacade = gameInstrumentationFacade;
			_fullScreen = fullScreen;
			_bingoSocialNetworkSettings = bingoSocialNetworkSettings;
		}

		#endregion

		#region Public methods

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			var viewResult = await _viewFactory.CreateSettingsPopupAsync(StopToken);
			// Covers both a stop during the await and a cancelled factory result; any completed
			// popup is disposed before cancelling.
			if (IsControllerDead || viewResult.IsCancelled)
			{
				viewResult.DisposeIfCompleted();
				Cancel();
				return;
			}

			_popup = viewResult.Result;
			_popup.SetupSoundSettings(_soundSettings);
			// The fullscreen toggle starts on only when fullscreen is both available and enabled.
			_popup.SetupFullscreen(_fullScreen.IsAvailable && _fullScreen.IsEnabled);
			_popup.SetInitialTab(_initialPopupTab);

			// The friend-request toggle is seeded only when the notifications feature is active,
			// but its change event is subscribed either way.
			if (_bingoSocialNetworkSettings.IsNotificationsFeatureActive)
				_popup.SetupFriendRequestNotifications(_bsnNotificationsSettings.InviteNotificationEnabled);
									
			_popup.FullscreenSettingChanged += OnFullscreenSettingChanged;
			_popup.VoiceSettingChanged += OnVoiceCheckboxStateChanged;
			_popup.MusicSettingChanged += OnMusicCheckboxStateChanged;
			_popup.SoundSettingChanged += OnSoundCheckboxStateChanged;
			_popup.FriendRequestNotificationSettingChanged += OnFriendRequestNotificationSettingChanged;

			// These keep the checkboxes in step when the sound settings change from elsewhere.
			_soundSettings.VoiceEnabled.ValueChanged += OnVoiceSettingChange;
			_soundSettings.MusicEnabled.ValueChanged += OnMusicSettingChange;
			_soundSettings.SoundEnabled.ValueChanged += OnSoundSettingChange;
			
			// Uses a behaviour that does not close on outside taps; Complete runs once the show
			// task finishes.
			await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

			Complete(Monosyne.Unit.Nothing);
		}

		protected override void OnStop()
		{
			// Removed even when OnStart returned early, before these handlers were added.
			_soundSettings.VoiceEnabled.ValueChanged -= OnVoiceSettingChange;
			_soundSettings.MusicEnabled.ValueChanged -= OnMusicSettingChange;
			_soundSettings.SoundEnabled.ValueChanged -= OnSoundSettingChange;

			if (_popup != null)
			{
				_popup.FullscreenSettingChanged -= OnFullscreenSettingChanged;
				_popup.VoiceSettingChanged -= OnVoiceCheckboxStateChanged;
				_popup.MusicSettingChanged -= OnMusicCheckboxStateChanged;
				_popup.SoundSettingChanged -= OnSoundCheckboxStateChanged;
				_popup.FriendRequestNotificationSettingChanged -= OnFriendRequestNotificationSettingChanged;
				_popup.Dispose();
				_popup = null;
			}
		}

		protected override void OnDispose()
		{
		}

		#endregion
		
		#region Private methods

		private void OnFullscreenSettingChanged(bool isActive)
		{
			// Writes the new state before reporting, so the instrumentation reads the updated
			// IsEnabled.
			_fullScreen.IsEnabled = isActive;
			SendTogglesStatusInstrumentation();
		}

		/// <summary>
		/// Setting-to-checkbox direction: mirrors a voice setting change into the popup.
		/// </summary>
		private void OnVoiceSettingChange(bool isActive)
		{
			_popup.SetVoiceCheckboxState(isActive);
		}

		private void OnVoiceCheckboxStateChanged(bool isActive)
		{
			// Checkbox-to-setting direction: the setting is written first so the instrumentation
			// reports the new value.
			_soundSettings.VoiceEnabled.Value = isActive;
			SendTogglesStatusInstrumentation();
		}

		private void OnMusicSettingChange(bool isActive)
		{
			// Mirrors a music setting change into the popup.
			_popup.SetMusicCheckboxState(isActive);
		}

		private void OnMusicCheckboxStateChanged(bool isActive)
		{
			_soundSettings.MusicEnabled.Value = isActive;
			SendTogglesStatusInstrumentation();
		}

		private void OnSoundSettingChange(bool isActive)
		{
			// Mirrors a sound setting change into the popup.
			_popup.SetSoundCheckboxState(isActive);
		}

		private void OnSoundCheckboxStateChanged(bool isActive)
		{
			_soundSettings.SoundEnabled.Value = isActive;
			SendTogglesStatusInstrumentation();
		}

		private void OnFriendRequestNotificationSettingChanged(bool isActive)
		{
			// Writes the new state before reporting, as the other toggle handlers do.
			_bsnNotificationsSettings.InviteNotificationEnabled.Value = isActive;
			SendTogglesStatusInstrumentation();
		}

		private void SendTogglesStatusInstrumentation()
		{
			// Sends a snapshot of every toggle, not just the one that changed, with each flag
			// turned into 0 or 1 by Convert.ToInt32; for example, voice on and music off give
			// voice_status 1 and music_status 0. fullscreen_status is 2 when fullscreen is not
			// available, and hd_mode_status is set to 2 unconditionally.
			var data = new System.Collections.Generic.Dictionary<string, object>
			{
				["fullscreen_status"] = _fullScreen.IsAvailable 
					? System.Convert.ToInt32(_fullScreen.IsEnabled) 
					: 2,
				["voice_status"] = System.Convert.ToInt32(_soundSettings.VoiceEnabled.Value),
				["music_status"] = System.Convert.ToInt32(_soundSettings.MusicEnabled.Value),
				["sound_status"] = System.Convert.ToInt32(_soundSettings.SoundEnabled.Value),
				["hd_mode_status"] = 2,
				["bsn_invite_notification_status"] = System.Convert.ToInt32(_bsnNotificationsSettings.InviteNotificationEnabled.Value)
			};
			_gameInstrumentationFacade.SendCustomEvent("changeToggles", data);
		}
		
		#endregion
	}
}
