/*
 * Shows the chat settings panel and writes each change straight into ChatSettings. The constructor
 * builds block list parameters once from the moderation facade in Block mode. OnInitialize creates
 * the view and seeds it with the current settings and sounds. OnStart subscribes to the view's
 * events and adds the view to the canvas; OnStop undoes both, and OnDispose releases the view.
 * Clicking the block list opens a BlockListController as a child of this controller.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chat.Moderation;
using BB.Features.Chat.Moderation.Views;
using BB.Features.Chat.Settings.Views;
using BB.Features.Chat.Views;
using BB.MonosyneExt;
using Ioc;

namespace BB.Features.Chat.Settings
{
	internal class SettingsController : ControllerBase
	{
		internal class Parameters
		{
			public readonly IChatSounds Sounds;

			public Parameters(IChatSounds sounds)
			{
				Sounds = sounds;
			}
		}

		private readonly Parameters _parameters;
		private readonly IChatViewsFactory _viewsFactory;
		private readonly IControllerFactory _controllerFactory;
		private readonly IOverlayFactory _overlayFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly ChatSettings _chatSettings;
		/// <summary>
		/// Built once and reused, so every block list popup opened from here gets the same
		/// delegates.
		/// </summary>
		private readonly BlockListController.Parameters _blockListParameters;

		private IChatSettingsView _settingsView;

		public SettingsController(
			Parameters parameters,
			IChatViewsFactory viewsFactory,
			IControllerFactory controllerFactory,
			IOverlayFactory overlayFactory,
			IModerationFacade moderationFacade,
			ICreateControllerCommand createControllerCommand,
			ChatSettings chatSettings)
		{
			_parameters = parameters;
			_viewsFactory = viewsFactory;
			_controllerFactory = controllerFactory;
			_overlayFactory = overlayFactory;
			_createControllerCommand = createControllerCommand;
			_chatSettings = chatSettings;
			_blockListParameters = new BlockListController.Parameters(
				moderationFacade.GetBlockListAsync,
				moderationFacade.UnblockUserAsync,
				BlockListPopupMode.Block);
		}

		protected override void OnInitialize()
		{
			_settingsView = _viewsFactory.CreateChatSettingsView();
			_settingsView.WithData(
				_chatSettings.ChatEnabled,
				_chatSettings.EmoticonsEnabled,
				_chatSettings.NotificationsEnabled,
				_chatSettings.FontSize);
			_settingsView.WithSounds(_parameters.Sounds);
		}

		protected override void OnStart()
		{
			_settingsView.EnabledChanged += OnEnabledChanged;
			_settingsView.EmoticonsChanged += OnEmoticonsChanged;
			_settingsView.NotificationChanged += OnNotificationChanged;
			_settingsView.FontSizeChanged += OnFontSizeChanged;
			// Every handler added here is removed in OnStop; a handler left attached would keep
			// writing settings after the controller stops.
			_settingsView.BlockListClicked += OnBlockListClicked;
			Canvas.AddChild(_settingsView);
		}

		protected override void OnStop()
		{
			_settingsView.EnabledChanged -= OnEnabledChanged;
			_settingsView.EmoticonsChanged -= OnEmoticonsChanged;
			_settingsView.NotificationChanged -= OnNotificationChanged;
			_settingsView.FontSizeChanged -= OnFontSizeChanged;
			_settingsView.BlockListClicked -= OnBlockListClicked;
			Canvas.RemoveChild(_settingsView, default(Monosyne.Components.ComponentRemoveMode));
		}

		protected override void OnDispose()
		{
			_settingsView.DisposeIfNotNull();
		}

		/// <summary>
		/// The handlers only store values; the view keeps its own controls consistent before
		/// raising each event.
		/// </summary>
		private void OnEnabledChanged(bool enabled)
		{
			_chatSettings.ChatEnabled.Value = enabled;
		}

		private void OnEmoticonsChanged(bool enabled)
		{
			_chatSettings.EmoticonsEnabled.Value = enabled;
		}

		private void OnNotificationChanged(bool enabled)
		{
			_chatSettings.NotificationsEnabled.Value = enabled;
		}

		private void OnFontSizeChanged(ChatFontSize fontSize)
		{
			_chatSettings.FontSize.Value = fontSize;
		}

		private async void OnBlockListClicked()
		{
			// The callback supplies RequestParameters, which BlockListController reads in
			// OnInitialize for its popup mode.
			await _createControllerCommand.CreateAndAddControllerAsync<BlockListController, Monosyne.Unit>(
				this,
				controller => { controller.RequestParameters = _blockListParameters; });
		}
	}
}
