/*
 * Runs the options popup. It builds the view with the user id, the full version string and, only
 * in the city scene, a send-logs button; it wires one child controller per button and shows the
 * view as a fading popup that closes on outside taps. If the options context asks for it, it waits
 * until the view reports it was shown, raises the shared open-settings event with the requested
 * tab under an invisible overlay, then resets the context. It completes when the popup task
 * finishes and cancels if view creation is cancelled or the controller dies part-way.
 */
using System;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Environment;
using BB.Features.Bsn;
using BB.Features.Bsn.Notifications;
using BB.Features.Communication;
using BB.Features.InGameNotifications;
using BB.Features.Settings;
using BB.Features.Utils;
using BB.Logging;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using BB.Features.Utils.Showing;
using BB.Features.Analytics.GameInstrumentation;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class OptionsController : ControllerWithResultBase
	{
		#region Constants

		/// <summary>
		/// Taps needed on the send-logs area before logs are sent. The counter resets after each
		/// send, so taps 5 and 10 each trigger a send.
		/// </summary>
		private const int ClicksToSendLogs = 5;

		#endregion
		
		#region Dependencies

		private readonly IOptionsViewFactory _viewFactory;
		private readonly IUserInterfaceLayoutManager _layoutManager;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactory;
		private readonly IDeviceInfo _deviceInfo;
		private readonly GameSession _gameSession;
		private readonly ISendLogsCommand _sendLogsCommand;
		private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
		private readonly FaceliftOptionsEventsAggregator _optionsEventsAggregator;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IFaceliftOptionsContext _optionsContext;
		private readonly ISceneHolder _sceneHolder;

		#endregion
		
		#region Variables

		/// <summary>
		/// Completed by OnOptionsShown so the open-settings path can wait until the view has
		/// actually been displayed.
		/// </summary>
		private readonly TaskCompletionSource<object> _viewLoadTcs = new TaskCompletionSource<object>();

		private IOptionsView _view;
		/// <summary>
		/// Counts taps since the last send. Only equality with ClicksToSendLogs triggers a send, so
		/// taps made while a send is awaited push the count past 5 and start nothing until it is
		/// reset.
		/// </summary>
		private int _sendLogsAreaClicksAmount;

		#endregion

		#region Constructors

		public OptionsController(IOptionsViewFactory viewFactory, IUserInterfaceLayoutManager layoutManager, ICreateControllerCommand createControllerCommand, IShowPopupCommand showPopupCommand, Func<ShowingBehaviorFactory> showingBehaviorFactory, IDeviceInfo deviceInfo, GameSession gameSession, ISendLogsCommand sendLogsCommand, IInGameNotificationsFacade inGameNotificationsFacade, FaceliftOptionsEventsAggregator optionsEventsAggregator, IOverlayFactory overlayFactory, IFaceliftOptionsContext optionsContext, ISceneHolder sceneHolder)
		{
			_viewFactory = viewFactory;
			_layoutManager = layoutManager;
			_createControllerCommand = createControllerCommand;
			_showPopupCommand = showPopupCommand;
			_showingBehaviorFactory = showingBehaviorFactory;
			_deviceInfo = deviceInfo;
			_gameSession = gameSession;
			_sendLogsCommand = sendLogsCommand;
			_inGameNotificationsFacade = inGameNotificationsFacade;
			_optionsEventsAggregator = optionsEventsAggregator;
			_overlayFactory = overlayFactory;
			_optionsContext = optionsContext;
			_sceneHolder = sceneHolder;
		}

		#endregion

		#region Public methods

		protected override void OnInitialize()
		{}

		protected override async void OnStart()
		{
			// Read once and reused both for the view request and for the cancellation check after
			// it.
			var token = StopToken;
			
			var showSendLogsButton = _sceneHolder.IsCityScene;
			
			var viewResult = await _viewFactory.CreateOptionsAsync(_gameSession.UserProfile.UserId, _deviceInfo.GetFullVersion("."), showSendLogsButton, token);
			// DisposeIfCompleted releases a view that was created even though the result is no
			// longer wanted.
			if (token.IsCancellationRequested || viewResult.IsCancelled)
			{
				viewResult.DisposeIfCompleted();
				Cancel();
			}
			else
			{
				_view = viewResult.Result;
				_view.SendLogsClicked += OnSendLogsButtonClicked;
				_view.OptionsShown += OnOptionsShown;

				// Each button gets its own child controller bound to the matching view component
				// and to the layout's popup view context.
				CreateAndAddButtonController<GiftCenterButtonController, IGiftCenterButtonComponent>(_view.GiftCenterButton);
				CreateAndAddButtonController<SlotsArenaButtonController, ISlotsArenaButtonComponent>(_view.SlotsArenaButton);
				CreateAndAddButtonController<SocialConnectButtonController, ISocialConnectButtonComponent>(_view.SocialConnectButton);
				CreateAndAddButtonController<FollowUsButtonController, IFollowUsButtonComponent>(_view.FollowUsButton);
				CreateAndAddButtonController<AboutButtonController, IAboutButtonComponent>(_view.AboutButton);
				CreateAndAddButtonController<SupportButtonController, ISupportButtonComponent>(_view.SupportButton);
				CreateAndAddButtonController<SettingsButtonController, ISettingsButtonComponent>(_view.SettingsButton);
				CreateAndAddButtonController<OneRewardButtonController, IOneRewardButtonComponent>(_view.OneRewardButton);

				// Started but not awaited yet, so the optional open-settings sequence can run
				// while the popup is up; it is awaited afterwards, before completing.
				var showPopupTask = ShowOptionsAsPopupAsync();

				// The invisible overlay covers the wait and the settings request, and it is
				// disposed on the early returns too.
				if (_optionsContext.OpenSettingsRequired)
					using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
					{
						// Waits for the view's OptionsShown event; if StopToken fires during the
						// wait, the IsControllerDead check below handles it.
						await WaitForViewLoadAsync();

						if (IsControllerDead)
						{
							Cancel();
							return;
						}

						// SettingsButtonController, created above, subscribes to this event in its
						// OnStart, so raising it opens the settings popup at InitialSettingsTab.
						await _optionsEventsAggregator.OpenSettingsRequestedEvent.RaiseAsync(_optionsContext.InitialSettingsTab);

						if (IsControllerDead)
						{
							Cancel();
							return;
						}

						// Reached only after a successful raise; the early returns leave the
						// context's settings request as it was.
						_optionsContext.ResetSettingsShowingParameters();
					}

				await showPopupTask;

				// Completes with no value once the popup task has finished.
				Complete(Monosyne.Unit.Nothing);
			}
		}

		protected override void OnStop()
		{
			// _view stays null when view creation was cancelled, and in that case no handlers were
			// attached.
			if (_view != null)
			{
				_view.SendLogsClicked -= OnSendLogsButtonClicked;
				_view.OptionsShown -= OnOptionsShown;
				_view.Dispose();
			}
		}

		protected override void OnDispose() {}

		#endregion

		#region Private methods

		private void CreateAndAddButtonController<TController, TComponent>(TComponent component) 
			where TController : ControllerBase
		{
			// Passes this controller as parent, the view component as the argument, and the
			// layout's popup view context.
			_createControllerCommand.CreateAndAddController<TController, TComponent>(this, component, popupViewContext: _layoutManager.PopupViewContext);
		}

		private Task ShowOptionsAsPopupAsync()
		{
			// On a tap outside the popup, the callback asks the view to close itself.
			var cancelOnTapOutsideSettings = new CancelOnTapOutsideSettings(() =>
			{
				_view.CloseOptions();
			});
			
			var showingBehavior = _showingBehaviorFactory()
				.WithAnimatedFading()
				.WithCancelOnTapOutside(cancelOnTapOutsideSettings)
				.Create();
						
			return _showPopupCommand.ShowPopupAsync(_view, ViewContext, StopToken, showingBehavior);
		}

		private async void OnSendLogsButtonClicked()
		{
			// Pre-increment: the fifth tap makes the counter equal ClicksToSendLogs and starts a
			// send.
			if(++_sendLogsAreaClicksAmount == ClicksToSendLogs)
			{
				// The first callback gets the id of the sent log for the success notification; the
				// second shows the failure notification.
				await _sendLogsCommand.ExecuteAsync(logId => 
					{
						_inGameNotificationsFacade.ShowLogSentNotification(logId);
					}, 
					() => 
					{
						_inGameNotificationsFacade.ShowLogNotSentNotification();
					}, ViewContext, StopToken);
				
				// Reset after the send finishes, whichever callback ran.
				_sendLogsAreaClicksAmount = 0;
			}
		}

		private void OnOptionsShown()
		{
			// TrySetResult makes repeated shown events harmless.
			_viewLoadTcs.TrySetResult(null);
		}

		private Task WaitForViewLoadAsync()
		{
			return _viewLoadTcs.Task.WithFastCancellationSafe(StopToken);
		}

		#endregion
	}
}
