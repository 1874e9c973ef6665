/*
 * Builds the gift center inbox view and creates child controllers for daily gifts, ordinary gifts,
 * coupons and, when the bonus service setting is on, bonuses. It then refreshes them all from one
 * gift center request. OnInitialize creates and configures the view. The first OnStart creates the
 * children, attaches the view and runs a timed first update, and later refreshes come from the
 * service's UpdateRequire event. Each refresh holds the service semaphore, fetches gift center
 * data and bonuses in parallel, clears the inbox items, then lets the children refill it in a
 * fixed order before layout.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Bonuses;
using BB.Features.Bonuses.Communication;
using BB.Features.Bonuses.Models;
using BB.Features.Bsn;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.Events;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter.Bonuses;
using BB.Features.GiftCenter.Coupons;
using BB.Features.GiftCenter.Events;
using BB.Features.GiftCenter.Views;
using BB.Features.LoadingMonitoring;
using BB.Features.OneReward;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using EventStream;
using Ioc;
using Monosyne.Core;
using Monosyne.Scene.V3;
using Newtonsoft.Json;

namespace BB.Features.GiftCenter.InboxGifts {
	public class InboxController : ControllerBase {
		private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("InboxController");

		public class Parameters {
			public readonly AnimationLayer AnimationLayer;
			/// <summary>
			/// Moment the gift center was opened; FirstInboxUpdate subtracts it from the start of
			/// the first load to report how long passed before loading began.
			/// </summary>
			public readonly DateTime GiftCenterOpeningTime;

			public Parameters(AnimationLayer animationLayer, DateTime giftCenterOpeningTime) {
				AnimationLayer = animationLayer;
				GiftCenterOpeningTime = giftCenterOpeningTime;
			}
		}
		

		private readonly Parameters _parameters;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly GiftCenterService _giftCenterService;
		private readonly IUiFactory _uiFactory;
		private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
		private readonly IOpenOneRewardWidgetCommand _openOneRewardWidgetCommand;
		private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
		private readonly IGiftCenterSettings _giftCenterSettings;
		private readonly IFeaturedSystemExpirer _featuredSystemExpirer;
		private readonly IEventStream _eventStream;
		private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
		private readonly IOpenStoreCommand _openStoreCommand;
		private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
		private readonly IBonusService _bonusService;
		private readonly IBonusServiceSettings _bonusServiceSettings;
		private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

		private IInboxView _inboxView;
		private DailyGiftsInboxController _dailyGiftsInboxController;
		private OrdinaryGiftsInboxController _ordinaryGiftsInboxController;
		private CouponsInboxController _couponsInboxController;
		private BonusesInboxController _bonusesInboxController;
		private IExecutionStrategy<GiftCenterResponse> _getGiftCenterExecutionStrategy;
		/// <summary>
		/// Set in OnInitialize and cleared after the first OnStart, so a later restart
		/// re-subscribes handlers without creating the children or adding the view a second time.
		/// </summary>
		private bool _isFirstStart;
		/// <summary>
		/// Read once in OnInitialize, so whether the bonus child controller exists and whether
		/// bonuses are fetched stay in step even if the setting changes afterwards.
		/// </summary>
		private bool _isBonusServiceEnabled;

		public InboxController(
			Parameters parameters,
			Func<GiftCenterService> inboxServiceFactory,
			ICreateControllerCommand createControllerCommand,
			Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
			IUiFactory uiFactory,
			IOpenOneRewardWidgetCommand openOneRewardWidgetCommand,
			IFeaturedSystemGameConfigs featuredSystemGameConfigs,
			IGiftCenterSettings giftCenterSettings,
			IFeaturedSystemExpirer featuredSystemExpirer,
			IEventStream eventStream,
			ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
			IOpenStoreCommand openStoreCommand,
			IBingoSocialNetworkSettings bingoSocialNetworkSettings,
			IBonusService bonusService,
			IBonusServiceSettings bonusServiceSettings,
			LoadingMonitoringEventAggregator loadingMonitoringEventAggregator) {
			_parameters = parameters;
			_createControllerCommand = createControllerCommand;
			_uiFactory = uiFactory;
			_openOneRewardWidgetCommand = openOneRewardWidgetCommand;
			_featuredSystemGameConfigs = featuredSystemGameConfigs;
			_executionStrategyBuilderFactory = executionStrategyBuilderFactory;
			_giftCenterSettings = giftCenterSettings;
			_featuredSystemExpirer = featuredSystemExpirer;
			_eventStream = eventStream;
			_triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
			_openStoreCommand = openStoreCommand;
			_bingoSocialNetworkSettings = bingoSocialNetworkSettings;
			// The service is created here from the factory, and this controller disposes it in
			// OnDispose.
			_giftCenterService = inboxServiceFactory();
			_bonusService = bonusService;
			_bonusServiceSettings = bonusServiceSettings;
			_loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
		}

		protected override void OnInitialize() {
			_isFirstStart = true;
			_isBonusServiceEnabled = _bonusServiceSettings.IsEnabled;
			_inboxView = _uiFactory.Create<IInboxView>();
			ConfigureInboxView(_inboxView);
		}

		protected override void OnStart() {
			// Rebuilt on every start because it captures the current StopToken; with no internet
			// it shows the connection-lost popup and retries, and a recoverable exception shows an
			// error popup.
			_getGiftCenterExecutionStrategy = _executionStrategyBuilderFactory()
			                                  .ShowConnectionLostPopupAndRetryIfNoInternet(ViewContext, StopToken)
			                                  .ShowErrorPopupIfRecoverableException(ErrorMessageId.Undefined, ViewContext, StopToken)
			                                  .Build<GiftCenterResponse>();
			_inboxView.ToSendRequestTab += OnToSendRequestTab;
			_inboxView.LoginClicked += OnLoginClicked;
			_inboxView.BannerClicked += OnTrsBannerClicked;
			_giftCenterService.UpdateRequire += OnInboxUpdate;
			if (_isFirstStart) {
				// Children must exist before FirstInboxUpdate, because the update calls them
				// directly.
				CreateItemsInboxControllers();
				Canvas.AddChild(_inboxView);
				FirstInboxUpdate();
				_isFirstStart = false;
			}
		}

		/// <summary>
		/// Removes exactly the handlers OnStart added, so a stopped controller ignores view clicks
		/// and refresh requests until it starts again.
		/// </summary>
		protected override void OnStop() {
			_inboxView.ToSendRequestTab -= OnToSendRequestTab;
			_inboxView.LoginClicked -= OnLoginClicked;
			_inboxView.BannerClicked -= OnTrsBannerClicked;
			_giftCenterService.UpdateRequire -= OnInboxUpdate;
		}

		protected override void OnDispose() {
			Canvas.RemoveChild(_inboxView);
			_giftCenterService.Dispose();
			_inboxView.DisposeIfNotNull();
			// Expires the blitz gift features registered with the expirer during updates.
			_featuredSystemExpirer.Expire();
		}

		/// <summary>
		/// Returns true for the lock, unlock and store events it consumes; anything else goes to
		/// the base implementation.
		/// </summary>
		protected override bool HandleEvent(IEvent e) {
			if (e is LockGiftboxContentEvent) {
				_inboxView.LockContent();
				return true;
			}

			if (e is UnlockGiftboxContentEvent) {
				_inboxView.UnlockContent();
				return true;
			}

			if (e is OpenStoreEvent openStoreEvent) {
				OpenStore(openStoreEvent.StoreTab, openStoreEvent.StoreOpeningContext);
				return true;
			}

			return base.HandleEvent(e);
		}

		private async void OnInboxUpdate() {
			await OnInboxUpdateAsync();
		}

		private void OnToSendRequestTab() {
			DispatchBubblingEvent(ToSendRequestTabEvent.Default);
		}

		private async void OnLoginClicked() {
			await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.ShareLogin, LoginSource.GiftCenter);
		}

		private async void OnTrsBannerClicked() {
			await _openOneRewardWidgetCommand.OpenWidgetAsync(ViewContext, StopToken);
		}

		/// <summary>
		/// The gift center is asked to close only after the store command's task has finished.
		/// </summary>
		private async void OpenStore(StoreTab tab, StoreOpeningContext openingContext) {
			await _openStoreCommand.ExecuteAsync(this, tab, openingContext);
			DispatchBubblingEvent(ForceCloseGiftCenterEvent.Default);
		}

		/// <summary>
		/// The send-gifts-only flag wins over the gift center settings; for example, with it off,
		/// social features supported and neither send gifts nor gifts without social features
		/// supported, the view gets the banner and a social login button.
		/// </summary>
		private void ConfigureInboxView(IInboxView inboxView) {
			if (_bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled) {
				inboxView.WithTrsBannerForClaimGifts();
				inboxView.WithSendGiftButton();
			}
			else if (_giftCenterSettings.SupportsShowingSocialFeatures) {
				inboxView.WithTrsBannerForClaimGifts();
				if (_giftCenterSettings.SupportsSendGifts || _giftCenterSettings.SupportsGiftsWithoutSocialFeatures) {
					inboxView.WithSendAndRequestGiftButton();
				}
				else {
					inboxView.WithSocialLoginButton();
				}
			}
			else {
				inboxView.WithNonSocialFeaturesView();
			}

			inboxView.WithAnimationLayer(_parameters.AnimationLayer);
		}

		/// <summary>
		/// Example: opened at 10.0 s, loading starts at 10.3 s and ends at 11.5 s, giving 0.3 s
		/// before loading, 1.2 s of loading and 1.5 s in total.
		/// </summary>
		private async void FirstInboxUpdate() {
			var firstLoadingTime = Time.Now;

			await OnInboxUpdateAsync();

			// No timing event or opened tracking is sent if the controller died during the
			// request.
			if (!IsControllerAlive)
				return;

			var timeFromOpeningToFirstUpdate = (float)(firstLoadingTime - _parameters.GiftCenterOpeningTime).TotalSeconds;
			var firstUpdateDuration = (float)(Time.Now - firstLoadingTime).TotalSeconds;
			var giftCenterOpeningDuration = timeFromOpeningToFirstUpdate + firstUpdateDuration;

			_eventStream.SendAsync(GeneratedEvents.GIFT_CENTER_OPENING_DURATION(timeFromOpeningToFirstUpdate, firstUpdateDuration, giftCenterOpeningDuration));
			FeaturesLoadingMonitoringHelper.TrackFeatureOpened(FeatureNames.FromGiftCenterTab(GiftCenterTab.Inbox.ToString()), this, _loadingMonitoringEventAggregator);
		}

		private async Task OnInboxUpdateAsync() {
			// Waits on the service's semaphore so a refresh requested while another runs waits its
			// turn instead of clearing and refilling the inbox at the same time.
			using (await _giftCenterService.Semaphore.WaitAsyncExAsync()) {
				using (_inboxView.Loading()) {
					var getGiftCenterTask = _getGiftCenterExecutionStrategy.ExecuteAsync(
						() => _giftCenterService.GetGiftCenterAsync(), StopToken);

					// When bonuses are disabled an already completed empty array is used, so
					// Task.WhenAll effectively waits only on the gift center request.
					var getBonusesTask = _isBonusServiceEnabled
						? _bonusService.GetBonusesAsync(StopToken)
						: Task.FromResult(Array<BonusModel>.Empty);

					await Task.WhenAll(getGiftCenterTask, getBonusesTask);

					// The controller can be stopped or disposed while awaiting; each await here is
					// followed by this check before the view or children are touched.
					if (IsControllerDead) {
						return;
					}
					
					var getGiftCenterOperationResult = getGiftCenterTask.Result;
					// When the strategy reports the request as not completed, the failure is
					// raised as GetGiftCenterFailed instead.
					if (getGiftCenterOperationResult.IsCompleted) {
						var giftCenterResponse = getGiftCenterOperationResult.Result;

						// Maintenance is raised as an error event and returns before any inbox
						// items are cleared.
						if (giftCenterResponse.is_maintenance) {
							DispatchBubblingEvent(new GiftCenterErrorOccurredEvent(GiftCenterError.UnderMaintenance));
							return;
						}

						// Credit hours are shown only when the config is available, enables the
						// banner, and the view says the banner can be used.
						if (_featuredSystemGameConfigs.Pack1Phase2Config.IsAvailable
						    && _featuredSystemGameConfigs.Pack1Phase2Config.Config.gcTrsBanner
						    && _inboxView.IsTrsBannerAvailable) {
							_inboxView.TrsCreditsHours = giftCenterResponse.trsCreditsHours;
						}

						Log.Info("Update giftbox");

						_featuredSystemExpirer.Register(giftCenterResponse.blitzGiftFeatures.AsEnumerable());
						
						// Items are cleared first, then each child adds its own in this order:
						// coupons, bonuses, ordinary gifts, daily gifts; UpdateLayout runs only
						// after all of them have added theirs.
						_inboxView.RemoveAllInboxItems();

						await _couponsInboxController.UpdateDataAsync(giftCenterResponse);
						if (IsControllerDead) {
							return;
						}

						var isBonusTaskCompleted = getBonusesTask.IsCompleted;
						// The bonus child controller is created only when bonuses are enabled, so
						// the flag is checked before using it.
						if (_isBonusServiceEnabled && isBonusTaskCompleted) {
							BonusModel[] bonuses = getBonusesTask.Result;
							_bonusesInboxController.UpdateData(bonuses);
						}
						await _ordinaryGiftsInboxController.UpdateDataAsync(giftCenterResponse);
						if (IsControllerDead) {
							return;
						}

						_dailyGiftsInboxController.UpdateData(giftCenterResponse);
						
						_inboxView.UpdateLayout();

						// Recent senders and the gift list are shown only after a successful
						// refresh.
						_inboxView.ShowRecent(giftCenterResponse.recentSenders);
						_inboxView.ShowGifts();
					}
					else {
						DispatchBubblingEvent(new GiftCenterErrorOccurredEvent(GiftCenterError.GetGiftCenterFailed));
					}
				}
			}
		}

		private void CreateItemsInboxControllers() {
			_dailyGiftsInboxController = CreateInboxController<DailyGiftsInboxController>();
			_ordinaryGiftsInboxController = CreateInboxController<OrdinaryGiftsInboxController>();
			_couponsInboxController = CreateInboxController<CouponsInboxController>();
			if (_isBonusServiceEnabled) {
				_bonusesInboxController = CreateInboxController<BonusesInboxController>();
			}
		}

		/// <summary>
		/// Every child gets the same view and service instances, so all of them write into this
		/// inbox. Each child is added under this controller with the current ViewContext.
		/// </summary>
		private TController CreateInboxController<TController>()
			where TController : ControllerBase {
			var parameters = new ItemsInboxControllerBase.Parameters(_inboxView, _giftCenterService);
			return _createControllerCommand.CreateAndAddController<TController, ItemsInboxControllerBase.Parameters>(this, parameters, null, ViewContext);
		}
	}
}
