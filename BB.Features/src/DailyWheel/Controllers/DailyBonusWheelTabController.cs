/*
 * Runs one tab of the daily bonus wheel popup: it builds the wheel view and wedge rewards from the
 * facade's current wheel info, starts and handles spins, and plays the reward collection
 * afterwards. At start it runs a flow that decorates the purchase button (only for a
 * propose-to-buy wheel), shows the wheel, applies PRS rewards and may show the FTUE pointer. A
 * spin starts the server request alongside the spin animation, stops on the returned wedge, shows
 * the win, flies the first reward to its top-panel widget, hands all rewards to the rewards
 * handler, and then either refreshes the wheel for another spin or closes the tab. A
 * featured-system payment event for the decorated purchase button fetches a new wheel and spins it
 * automatically. The parent learns of progress only through bubbling events: close disabled or
 * enabled, failure, and tab close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Assets.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Controllers;
using BB.Features.DailyBonus.Exceptions;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.DailyWheel.ErrorHandling;
using BB.Features.DailyWheel.Extensions;
using BB.Features.DailyWheel.Views;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Ftue.Analytics;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.LootInformation;
using BB.Features.LootInformation.Models;
using BB.Features.Models.Rewards;
using BB.Features.OneReward;
using BB.Features.OneReward.Views;
using BB.Features.Payments;
using BB.Features.Payments.Common.Ui.Views;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using BB.Features.Payments.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Features.VisitAnimator;
using BB.ScreenTracking;
using BB.UI.ShowingBehavior;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.UI;
using Core.Utils;
using EventStream;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DailyWheel.Controllers
{
    /// <summary>
    /// Owns the wheel view for its whole life: the view is created in OnInitialize, attached in
    /// OnStart, removed with Dispose mode in OnStop and disposed in OnDispose.
    /// </summary>
    public class DailyBonusWheelTabController : ControllerBase
    {
        /// <summary>
        /// Construction input for the tab; the flow type picks the wheel request used after a
        /// purchase and is also sent, cast to int, with every spin request.
        /// </summary>
        public class Parameters
        {
            public readonly DailyBonusPopupControllerFlowType ControllerFlowType;

            public Parameters(DailyBonusPopupControllerFlowType controllerFlowType)
            {
                ControllerFlowType = controllerFlowType;
            }
        }

        private readonly IUiFactory _uiFactory;
        private readonly IDailyBonusPathProvider _dailyBonusPathProvider;
        private readonly IOneRewardService _oneRewardService;
        private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly GameSession _gameSession;
        private readonly IVisitAnimator<ICoinsWidgetView> _coinsVisitAnimator;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;
        private readonly IVisitAnimator<IPowerUpsWidgetView> _powerUpsVisitAnimator;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IRewardsManager _rewardsManager;
        private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly IErrorHandler _errorHandler;
        private readonly IDailyBonusBannerPathResolver _bannerPathResolver;
        private readonly IDailyWheelRemoteResoucesBundlesContainer _bundlesContainer;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Called once per network operation, so each operation gets a fresh builder and configures
        /// its own error popups and ignore rules.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        /// <summary>
        /// Resolved once in the constructor with SubscriptionType.Elite; its activation events
        /// switch the view between its elite and join-elite states.
        /// </summary>
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly IEventStream _eventStream;
        private readonly IFeaturedSystemPaymentEventHandler _featuredSystemPaymentEventHandler;
        private readonly IDailyWheelViewFactory _dailyWheelViewFactory;
        private readonly IDailyWheelSettings _dailyWheelSettings;
        private readonly IScreenTracker _screenTracker;
        /// <summary>
        /// Key into _controllerFlowTypeMap in RequestWheelDataAsync and the int flow argument
        /// passed to SpinAsync.
        /// </summary>
        private readonly DailyBonusPopupControllerFlowType _controllerFlowType;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly IDailyBonusTutorialStateResolver _tutorialStateResolver;
        private readonly IStyleUiConverter _styleUiConverter;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly IRewardConverter _rewardConverter;
        private readonly IAssetDtoConverter _assetDtoConverter;

        /// <summary>
        /// Created in OnInitialize; every other member assumes it exists, so nothing may run before
        /// initialization.
        /// </summary>
        private IDailyWheelView _dailyWheelView;
        /// <summary>
        /// Set only when the purchase button decoration completes and cleared after a completed
        /// purchase; while null, HandleEvent lets every payment event pass to the base class.
        /// </summary>
        private RenderingModel _renderingModel;
        /// <summary>
        /// The wheel the view currently shows. The facade's DailyWheelInfo can already hold the
        /// next wheel after a spin or request, and CanNextSpin compares the two before
        /// UpdateWheelAsync replaces this field.
        /// </summary>
        private DailyBonusWheelDto _currentWheel;
        /// <summary>
        /// Null when the daily bonus has no loot info; the loot info button is then hidden and the
        /// click handler cannot be reached through it.
        /// </summary>
        private LootInfoTooltipModel _lootInfoTooltipModel;
        /// <summary>
        /// Assigned only by RunTutorialAsync, which runs just for a NormalSpin wheel at start;
        /// otherwise it keeps its default value and FinishTutorialAsync does nothing.
        /// </summary>
        private DailyBonusTutorialState _tutorialState;

        /// <summary>
        /// Caches, per wheel_id, how many colours the standard wedge background view offers; it is
        /// filled lazily by GetWedgeColorCount and read by NeedAddWedgeColorOffset.
        /// </summary>
        private readonly Dictionary<int, int> _wedgeColorCountMap = new Dictionary<int, int>(2);
        /// <summary>
        /// Maps each flow type to the facade request that fetches the next wheel; it is filled once
        /// in OnInitialize.
        /// </summary>
        private readonly Dictionary<DailyBonusPopupControllerFlowType, ControllerFlow> _controllerFlowTypeMap = 
            new Dictionary<DailyBonusPopupControllerFlowType, ControllerFlow>();

        /// <summary>
        /// Reads _currentWheel, so it is usable only after OnInitialize has assigned it; it changes
        /// when UpdateWheelAsync swaps in the next wheel.
        /// </summary>
        private WheelSpinType WheelType => _currentWheel.type;
        /// <summary>
        /// On such a wheel the spin button does nothing; the spin starts only from
        /// HandlePaymentEvent after a completed purchase.
        /// </summary>
        private bool IsProposeToBuySpin => WheelType == WheelSpinType.ProposeToBuySpin;

        // ReSharper disable once TooManyDependencies
        public DailyBonusWheelTabController(
            Parameters parameters,
            IUiFactory uiFactory,
            IDailyBonusPathProvider dailyBonusPathProvider,
            IOneRewardService oneRewardService,
            IOneRewardTierViewFactory oneRewardTierViewFactory,
            IRewardViewFactory rewardViewFactory,
            IDailyBonusFacade dailyBonusFacade,
            GameSession gameSession,
            IVisitAnimator<ICoinsWidgetView> coinsVisitAnimator,
            IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator,
            IVisitAnimator<IPowerUpsWidgetView> powerUpsVisitAnimator,
            IRewardsHandler rewardsHandler,
            IRewardsManager rewardsManager,
            IFeaturedSystemViewDecorator featuredSystemViewDecorator,
            IShowPopupCommand showPopupCommand,
            IFtueAnalytics ftueAnalytics,
            IErrorHandler errorHandler,
            IDailyBonusBannerPathResolver bannerPathResolver,
            IDailyWheelRemoteResoucesBundlesContainer bundlesContainer,
            ICreateResourceCommand createResourceCommand,
            ICreateControllerCommand createControllerCommand,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            IEventStream eventStream,
            IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler,
            IDailyWheelViewFactory dailyWheelViewFactory,
            IDailyWheelSettings dailyWheelSettings,
            IScreenTracker screenTracker,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            IDailyBonusTutorialStateResolver tutorialStateResolver,
            IStyleUiConverter styleUiConverter,
            AuthenticatedSession authenticatedSession,
            IRewardConverter rewardConverter,
            IAssetDtoConverter assetDtoConverter
        )
        {
            _uiFactory = uiFactory;
            _dailyBonusPathProvider = dailyBonusPathProvider;
            _oneRewardService = oneRewardService;
            _oneRewardTierViewFactory = oneRewardTierViewFactory;
            _rewardViewFactory = rewardViewFactory;
            _dailyBonusFacade = dailyBonusFacade;
            _gameSession = gameSession;
            _coinsVisitAnimator = coinsVisitAnimator;
            _creditsVisitAnimator = creditsVisitAnimator;
            _powerUpsVisitAnimator = powerUpsVisitAnimator;
            _rewardsHandler = rewardsHandler;
            _rewardsManager = rewardsManager;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
            _showPopupCommand = showPopupCommand;
            _ftueAnalytics = ftueAnalytics;
            _errorHandler = errorHandler;
            _bannerPathResolver = bannerPathResolver;
            _bundlesContainer = bundlesContainer;
            _createResourceCommand = createResourceCommand;
            _createControllerCommand = createControllerCommand;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
            _eventStream = eventStream;
            _featuredSystemPaymentEventHandler = featuredSystemPaymentEventHandler;
            _dailyWheelViewFactory = dailyWheelViewFactory;
            _dailyWheelSettings = dailyWheelSettings;
            _screenTracker = screenTracker;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _controllerFlowType = parameters.ControllerFlowType;
            _tutorialStateResolver = tutorialStateResolver;
            _styleUiConverter = styleUiConverter;
            _authenticatedSession = authenticatedSession;
            _rewardConverter = rewardConverter;
            _assetDtoConverter = assetDtoConverter;
        }

        /// <summary>
        /// The order matters here. _currentWheel must be set before the wedges are built, because
        /// wedge backgrounds read WheelType and wheel_id. The data model must be assigned before
        /// the loop, because FillInitialValues reads WasTierLevelChanged from it.
        /// </summary>
        protected override void OnInitialize()
        {
            _dailyWheelView = _dailyWheelViewFactory.Create();
            _currentWheel = _dailyBonusFacade.DailyWheelInfo.DailyBonusWheel;
            _dailyWheelView.SetOneRewardView(_oneRewardTierViewFactory.CreateIconView());

            SetupLootInfoButton();

            _dailyWheelView.DataModel = CreateDataModel();
            _dailyWheelView.SetOneRewardViewForFlyIcon(_oneRewardTierViewFactory.CreateIconView());

            // Built synchronously on the calling thread, unlike the background-thread rebuild used
            // by RedrawRewardsAsync.
            var wedgeRewardsList = CreateWedgeRewards(_dailyBonusFacade.DailyWheelInfo.DailyBonusWheel.wedges);

            // Both the view's wedges and the built list are indexed by the same i, so the list,
            // which follows the wedge dictionary's enumeration order, must hold at least as many
            // entries as the view has wedges.
            for (var i = 0; i < _dailyWheelView.Wedges.Length; i++)
            {
                var wedgeReward = wedgeRewardsList[i];
                _dailyWheelView.Wedges[i].FillInitialValues(wedgeReward, _dailyWheelView.DataModel.WasTierLevelChanged);
            }

            // The screen name carries the wheel type, for example "DailyBonusSpin: NormalSpin";
            // UpdateWheelAsync renames the screen when the type changes.
            _screenTracker.AddScreen(_dailyWheelView, $"DailyBonusSpin: {WheelType}");
            InitializeControllerFlowMap();
        }

        /// <summary>
        /// Handlers are attached before the view is added to the canvas, and OnStop detaches the
        /// same set. The elite state is then chosen: an active subscription shows elite, otherwise
        /// a session that supports joining shows join-elite, otherwise neither is shown.
        /// </summary>
        protected override async void OnStart()
        {
            _dailyWheelView.SpinClicked += OnSpinClicked;
            _dailyWheelView.JoinEliteClicked += OnJoinEliteClicked;
            _dailyWheelView.LootInfoClicked += OnLootInfoClicked;
            _dailyWheelView.PrsRewardsAnimationShown += OnPrsRewardAnimationShown;

            _eliteSubscriptionFacade.SubscriptionActivated += ShowElite;
            _eliteSubscriptionFacade.SubscriptionDeactivated += ShowJoinElite;

            Canvas.AddChild(_dailyWheelView);

            if (_eliteSubscriptionFacade.IsSubscriptionActive)
            {
                ShowElite();
            }
            else if (_authenticatedSession.SupportsJoinElite)
            {
                ShowJoinElite();
            }

            // Each step of the flow runs after the previous one, and a step given a condition
            // argument is gated by it. Button decoration belongs only to a propose-to-buy wheel,
            // and the tutorial check only to a normal wheel. The flow is bound to StopToken so
            // that stopping the controller ends the await.
            await new Flow(StopToken, nameof(DailyBonusWheelTabController) + "OnStartFlow")
                        .WithTask(DecoratePurchaseButtonAsync, IsProposeToBuySpin)
                        .WithVoid(_dailyWheelView.ShowWheel)
                        .WithVoid(_dailyWheelView.WheelAppearSound)
                        .WithTask(_dailyWheelView.WaitForWheelOpeningAsync)
                        .WithTask(_dailyWheelView.ApplyPrsRewardsAndSetupSpinButtonAsync)
                        .WithTask(RunTutorialAsync, WheelType == WheelSpinType.NormalSpin)
                        .Run()
                        .WithFastCancellationSafe(StopToken);
        }

        /// <summary>
        /// Claims every DailyWheel reward still listed in the rewards manager before teardown, so
        /// rewards from a spin whose flow was cut short by closing the tab are not left pending.
        /// </summary>
        protected override void OnStop()
        {
            _rewardsManager.ClaimAll(RewardEvent.DailyWheel);
            _dailyWheelView.SpinClicked -= OnSpinClicked;
            _dailyWheelView.JoinEliteClicked -= OnJoinEliteClicked;
            _dailyWheelView.LootInfoClicked -= OnLootInfoClicked;
            _dailyWheelView.PrsRewardsAnimationShown -= OnPrsRewardAnimationShown;
            _eliteSubscriptionFacade.SubscriptionActivated -= ShowElite;
            _eliteSubscriptionFacade.SubscriptionDeactivated -= ShowJoinElite;

            Canvas.RemoveChild(_dailyWheelView, ComponentRemoveMode.Dispose);
        }

        protected override void OnDispose()
        {
            _dailyWheelView.Dispose();
        }

        /// <summary>
        /// Consumes a payment event only when its product context maps to a featured component id
        /// that belongs to the rendering model of this tab's purchase button. Any other event, or
        /// any event arriving while no rendering model is held, goes to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is FeaturedSystemPaymentEvent paymentEvent 
                && FeaturedSystemValuesHolder.TryGetFeatureComponentId(paymentEvent.Ticket.Product.ProductContext, out var componentId)
                && _renderingModel != null
                && _renderingModel.HasComponent(componentId)
            )
            {
                // Started without awaiting, because HandlePaymentEvent is async void; the event
                // counts as handled at once, while the purchase follow-up continues in the
                // background.
                HandlePaymentEvent(paymentEvent);
                return true;
            }

            return base.HandleEvent(e);
        }

        private void ShowJoinElite() => _dailyWheelView.WithJoinElite();

        private void ShowElite() => _dailyWheelView.WithElite();

        /// <summary>
        /// The handler detaches itself while the login-and-trigger command runs, so further clicks
        /// cannot start a second command; it attaches again once the command returns.
        /// </summary>
        private async void OnJoinEliteClicked()
        {
            _dailyWheelView.JoinEliteClicked -= OnJoinEliteClicked;

            await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.JoinElite,
                LoginSource.DailyBonusWheel);

            _dailyWheelView.JoinEliteClicked += OnJoinEliteClicked;
        }

        /// <summary>
        /// The child view context is disposed once the loot info controller has been created and
        /// added, which ends the scope handed to that controller.
        /// </summary>
        private async void OnLootInfoClicked()
        {
            var parameters = new LootInfoController.Parameters(_lootInfoTooltipModel,
                _dailyBonusPathProvider.LootToolTipViewPath, _dailyWheelView.LootTooltipPlaceholder);

            using (var childViewContext = ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<LootInfoController,
                    LootInfoController.Parameters, Unit>(this, parameters, viewContext: childViewContext);
            }
        }

        /// <summary>
        /// Clicks on a propose-to-buy wheel are ignored, because that wheel is spun by
        /// HandlePaymentEvent after a purchase instead.
        /// </summary>
        private async void OnSpinClicked()
        {
            if (IsProposeToBuySpin)
            {
                return;
            }

            await SpinWheelAsync();
        }

        /// <summary>
        /// Reports the PRS animation to the server without awaiting it, and AppException failures
        /// are ignored, so the view is never blocked or shown an error for this call.
        /// </summary>
        private void OnPrsRewardAnimationShown()
        {
            _executionStrategyBuilderFactory()
                .IgnoreIf<AppException>()
                .Build()
                .ExecuteAsync(() => _dailyBonusFacade.SendPrsRewardAnimationShownAsync(), StopToken);
        }

        /// <summary>
        /// A null DailyBonus or a null LootInfo both hide the loot info button.
        /// </summary>
        private void SetupLootInfoButton()
        {
            _lootInfoTooltipModel = _dailyBonusFacade.DailyBonus?.LootInfo;
            _dailyWheelView.LootInfoVisible = _lootInfoTooltipModel != null;
        }

        /// <summary>
        /// Only these two flow types are registered; RequestWheelDataAsync indexes the dictionary
        /// directly, so any other flow type would throw KeyNotFoundException there.
        /// </summary>
        private void InitializeControllerFlowMap()
        {
            _controllerFlowTypeMap.Add(DailyBonusPopupControllerFlowType.DailyBonusFlow,
                new ControllerFlow {GetWheel = _dailyBonusFacade.RequestWheelAsync});

            _controllerFlowTypeMap.Add(DailyBonusPopupControllerFlowType.ProposeToBuyWheelFlow,
                new ControllerFlow {GetWheel = _dailyBonusFacade.RequestProposeToBuyWheelAsync});
        }

        /// <summary>
        /// Loads the remote purchase button and decorates it with the first purchase rendering
        /// model; the resulting model is what HandleEvent matches payments against. The method is
        /// called at start and again from GetUpdateWheelAnimationAsync whenever a wheel becomes
        /// propose-to-buy.
        /// </summary>
        private async Task DecoratePurchaseButtonAsync()
        {
            var purchaseButtonResource = await _createResourceCommand
                .ExecuteAsync<RemoteResourceContentView>(_dailyBonusPathProvider.PurchaseButtonPath, DownloadSettings.Default,
                    StopToken);
            // A cancelled load, or a controller that died during the load, releases any loaded
            // resource and returns without decorating or reporting.
            if (purchaseButtonResource.IsCancelled || IsControllerDead)
            {
                purchaseButtonResource.DisposeIfCompleted();
                return;
            }

            _dailyWheelView.SetPurchaseButton(purchaseButtonResource.Result);

            // The wheel id and rendering model ids are gathered only to build the error messages
            // below.
            var wheelId = _dailyBonusFacade.DailyWheelInfo?.DailyBonusWheel?.wheel_id;
            var renderingModelsIds = string.Join(", ", _dailyBonusFacade.PurchaseRenderingModels.Select(r => r.Id));
            string errorMessage = null;
            DecorateRenderingModelResult decorateResult;
            if (!_dailyBonusFacade.PurchaseRenderingModels.Any())
            {
                errorMessage = $"Can't decorate button for buy wheel: {wheelId}, received renderingModel ids: {renderingModelsIds}. User UTC timestamp: {Time.Now}.";
                decorateResult = DecorateRenderingModelResult.AsDecorateOperationFailed();
            }
            else
            {
                decorateResult = await
                    _featuredSystemViewDecorator.DecorateContentAsync(_dailyWheelView.PurchaseButton,
                        _dailyBonusFacade.PurchaseRenderingModels.First(), this, StopToken,
                        new FeatureComponentsBinderParameters(ignoreCreativeAssetsTargetCondition: true));
                // _renderingModel is replaced only on a completed decoration, so a failed attempt
                // leaves the previous value untouched.
                if (decorateResult.IsCompleted)
                {
                    _renderingModel = decorateResult.RenderingModel;
                }
                else
                {
                    errorMessage = $"Can't decorate button for buy wheel: {wheelId}, received renderingModel ids: {renderingModelsIds} and can see logs with code: {15802} or {15803}";
                }
            }

            // Both failure paths, no rendering models or an incomplete decoration, end here: the
            // error is reported and the parent is told the bonus failed, but only while the
            // controller is still alive.
            if (!decorateResult.IsCompleted && IsControllerAlive)
            {
                _errorHandler.Handle(new ReportableError(50009, errorMessage));
                DispatchBubblingEvent(DailyBonusFailedEvent.Default);
            }
        }

        /// <summary>
        /// Reads the facade's current wheel info rather than _currentWheel, so when called from
        /// UpdateWheelAsync it already describes the next wheel.
        /// </summary>
        private DailyWheelDataModel CreateDataModel()
        {
            var wheelInfo = _dailyBonusFacade.DailyWheelInfo;
            // The check is inclusive: with MaxLevelToShowNextBonusBoost at 10, level 10 gives true
            // and level 11 gives false; the value becomes changeNextBoostText.
            var isKycOpen = _gameSession.UserInventory.LevelInfo.Level <= _dailyWheelSettings.MaxLevelToShowNextBonusBoost;
            var dailyBonusWheelDto = wheelInfo.DailyBonusWheel;
            var nextLevel = wheelInfo.NextLevel;
            var trsMultipliers = wheelInfo.TrsMultipliers;
            // Also registers the banner's remote bundle as a side effect; see GetBannerPath.
            var bannerPath = GetBannerPath(wheelInfo.DailyBonusWheel);
            var oneRewardStatuses = _oneRewardService.Statuses;
            var oneRewardTier = _oneRewardService.Tier;
            var changeNextBoostText = isKycOpen;
            // Optional DTO parts, the banner style, banner reward and banner asset, become null in
            // the model when their DTO field is null.
            var bannerUiStyle = wheelInfo.DailyBonusWheel.banner_ui_config != null
                                  ? _styleUiConverter.ConvertToStyleUiModel(wheelInfo.DailyBonusWheel.banner_ui_config)
                                  : null;
            var wedgePramoBannerReward = wheelInfo.DailyBonusWheel.banner_reward_info?.ToModel();
            return new DailyWheelDataModel(dailyBonusWheelDto, nextLevel, trsMultipliers, bannerPath, oneRewardStatuses,
                oneRewardTier, changeNextBoostText, bannerUiStyle, wedgePramoBannerReward, wheelInfo.DailyBonusWheel.tier_level_was_changed,
                wheelInfo.DailyBonusWheel.banner_asset != null ? _assetDtoConverter.Convert(wheelInfo.DailyBonusWheel.banner_asset) : null);
        }

        /// <summary>
        /// A null or empty banner name yields a null path and registers nothing; otherwise the
        /// bundle is registered with the container before the path is resolved.
        /// </summary>
        private string GetBannerPath(DailyBonusWheelDto wheelDto)
        {
            if (string.IsNullOrEmpty(wheelDto.banner))
            {
                return null;
            }

            _bundlesContainer.RegisterByBannerName(wheelDto.banner);

            return _bannerPathResolver.ResolveBannerPath(wheelDto.banner);
        }

        /// <summary>
        /// Closing is disabled on the parent first. The server spin request is started without
        /// awaiting so that the spin animation runs at the same time. Only after the view's spin
        /// animation is the result awaited, and the view stops on the wedge number the server
        /// returned.
        /// </summary>
        private async Task SpinWheelAsync()
        {
            _eventStream.SendAsync(GeneratedEvents.DAILY_BONUS_SPIN_CLICKED(WheelType.ToString()));
            DispatchBubblingEvent(DailyBonusDisableCloseEvent.Default);
            using (var errorViewContext = ViewContext.CreateChild())
            {
                // Each known exception type gets its own error popup in the child context,
                // followed by a general popup for recoverable exceptions; a failed or cancelled
                // operation ends up in the else branch below.
                var resultOperationTask = _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(errorViewContext, StopToken)
                    .ShowErrorPopupIf<DailyBonusInvalidWheelDataException>(50004, errorViewContext, StopToken)
                    .ShowErrorPopupIf<DailyBonusIncorrectSpinStatusException>(50005, errorViewContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(Errors.DailyBonusSpinError, errorViewContext, StopToken)
                    .Build<int>()
                    .ExecuteAsync(()
                        => _dailyBonusFacade.SpinAsync(_dailyBonusFacade.DailyWheelInfo.DailyBonusWheel.hash, 
                                                       _dailyBonusFacade.DailyWheelInfo.DailyBonusWheel.server_instrumentation_data, 
                                                       (int)_controllerFlowType)
                                           , StopToken);

                // The FTUE pointer is hidden before the wheel starts spinning.
                await FinishTutorialAsync();
                await _dailyWheelView.SpinAsync();
                var operationResult = await resultOperationTask;
                if (operationResult.IsCompleted)
                {
                    var wedgeNumber = operationResult.Result;
                    await _dailyWheelView.StopAsync(wedgeNumber);

                    // The rewards are read from the manager's DailyWheel list after the stop
                    // animation; OnStop claims this same list if the tab closes.
                    var rewards = _rewardsManager
                        .List(RewardEvent.DailyWheel)
                        .ToArray();
                    // The controller may have been stopped during the stop animation, in which
                    // case the reward flow is skipped.
                    if (IsControllerAlive)
                    {
                        await ProcessSpinResultAsync(rewards, wedgeNumber);
                    }
                }
                else
                {
                    DispatchBubblingEvent(DailyBonusFailedEvent.Default);
                }
            }
        }

        /// <summary>
        /// Synchronous, but returns a Task so it fits the flow. The pointer and the impression
        /// event appear only in the Ftue state.
        /// </summary>
        private Task RunTutorialAsync()
        {
            _tutorialState = _tutorialStateResolver.GetTutorialState();

            if (_tutorialState == DailyBonusTutorialState.Ftue)
            {
                _dailyWheelView.ShowFtuePointer();
                _ftueAnalytics.SendDailyBonusWheelImpression();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Pairs with RunTutorialAsync. _tutorialState is not reset here, so the check gives the
        /// same answer for every spin in this controller's life.
        /// </summary>
        private Task FinishTutorialAsync()
        {
            if (_tutorialState == DailyBonusTutorialState.Ftue)
            {
                _dailyWheelView.HideFtuePointer();
                _ftueAnalytics.SendDailyBonusWheelClick();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The service is refreshed first. The maintenance popup and the failed event appear only
        /// when the service reports maintenance, the controller is alive and the settings do not
        /// ignore TRS status. Callers keep going after this method returns, whatever the outcome.
        /// </summary>
        private async Task CheckOneRewardMaintenanceAsync()
        {
            await UpdateOneRewardServiceAsync();
            if (_oneRewardService.Maintenance && IsControllerAlive && !_dailyWheelSettings.IgnoreTrsStatus)
            {
                using (var childViewContext = ViewContext.CreateChild())
                {
                    await _errorHandler.HandleWithErrorPopupAsync(
                        new ReportableError(Errors.DailyBonusPrsMaintenanceError, ""),
                        childViewContext, StopToken);
                }

                DispatchBubblingEvent(DailyBonusFailedEvent.Default);
            }
        }

        /// <summary>
        /// Cancellation is swallowed, so a stopped controller simply goes on with whatever state
        /// the service already has; any other exception still propagates.
        /// </summary>
        private async Task UpdateOneRewardServiceAsync()
        {
            try
            {
                await _oneRewardService.UpdateAsync(StopToken);
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// The banner shows the first CollectBannerRewards entry, and the first spin reward is the
        /// one that flies; First throws on an empty sequence. The flow then shows the win, waits
        /// for the fly to finish, hands all rewards over, finishes the spin and waits for the
        /// top-panel animation. The registration is disposed at the end whatever happens.
        /// </summary>
        private async Task ProcessSpinResultAsync(RewardModel[] rewards, int wedgeNumber)
        {
            var collectBannerReward = _rewardConverter.Convert(_dailyBonusFacade.DailyWheelInfo.CollectBannerRewards
                                                                                .First());
            var flyReward = rewards.First();
            var (registration, animationTask, flyTask) = await RegisterTopPanelAnimationAsync(flyReward);
            using (registration)
            {
                try
                {
                    await new Flow(StopToken, "ProcessSpinResult Flow")
                        .WithTask(() => ShowWinRewardsAsync(collectBannerReward, flyReward, wedgeNumber))
                        .WithTask(() => flyTask)
                        .WithTask(async () =>
                        {
                            using (var childViewContext = ViewContext.CreateChild())
                            {
                                await _rewardsHandler.HandleAsync(this, rewards, null, childViewContext);
                            }
                        })
                        .WithTask(FinishSpinAsync)
                        .WithTask(() => animationTask).Run();
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is swallowed only when it comes from the controller stopping;
                    // if the controller is still alive it is rethrown.
                    if (IsControllerAlive)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Another spin is allowed: the maintenance check and a wheel update with redrawn rewards
        /// run, then close is enabled again. Otherwise the view hides and the parent is asked to
        /// close the tab, without enabling close first.
        /// </summary>
        private async Task FinishSpinAsync()
        {
            if (CanNextSpin())
            {
                await new Flow(StopToken, "Daily wheel finish spin flow")
                           .WithTask(CheckOneRewardMaintenanceAsync, condition: true)
                           .WithTask(() => UpdateWheelAsync(true), condition: true)
                           .Run();

                DispatchBubblingEvent(DailyBonusEnableCloseEvent.Default);
                return;
            }

            await _dailyWheelView.HideAsync();

            DispatchBubblingEvent(DailyBonusTabCloseEvent.Default);
        }

        /// <summary>
        /// NormalSpin and EliteSpin count as free spins. For example, current NormalSpin and next
        /// EliteSpin match, so the answer is true if a wheel is available. Current NormalSpin and
        /// next PaidSpin do not match, so the answer is false. Current ProposeToBuySpin and next
        /// PaidSpin are both non-free, so they match.
        /// </summary>
        private bool CanNextSpin()
        {
            bool IsFreeSpinType(WheelSpinType type)
                => type.In(WheelSpinType.NormalSpin, WheelSpinType.EliteSpin);

            var nextWheel = _dailyBonusFacade.DailyWheelInfo.DailyBonusWheel;

            bool IsCurrentAndNextWheelEqualType()
                => IsFreeSpinType(_currentWheel.type) == IsFreeSpinType(nextWheel.type);

            return _dailyBonusFacade.DailyWheelInfo.IsWheelAvailable && IsCurrentAndNextWheelEqualType();
        }

        /// <summary>
        /// The next wheel is captured from the facade before anything changes. During the redraw
        /// _currentWheel still holds the previous wheel, so the wedge view path and colour cache
        /// are looked up for it; the field is replaced only after the redraw. The follow-up
        /// animation then uses the new type.
        /// </summary>
        private async Task UpdateWheelAsync(bool withRedrawRewards)
        {
            var nextWheel = _dailyBonusFacade.DailyWheelInfo.DailyBonusWheel;

            _dailyWheelView.DataModel = CreateDataModel();

            if (withRedrawRewards)
            {
                await RedrawRewardsAsync();
            }
            _currentWheel = nextWheel;

            await GetUpdateWheelAnimationAsync();
            _screenTracker.UpdateScreen(_dailyWheelView, $"DailyBonusSpin: {WheelType}");
        }

        /// <summary>
        /// If building fails, or the controller died during the build, the wedges keep their
        /// previous content; otherwise each wedge is reset before it is filled again.
        /// </summary>
        private async Task RedrawRewardsAsync()
        {
            var wedgeRewardsListResult = await CreateWedgeRewardsAsync();

            if (wedgeRewardsListResult.IsCompleted)
            {
                var wedgeRewardsList = wedgeRewardsListResult.Result;

                for (var i = 0; i < _dailyWheelView.Wedges.Length; i++)
                {
                    _dailyWheelView.Wedges[i].Reset();
                    _dailyWheelView.Wedges[i].FillInitialValues(wedgeRewardsList[i], _dailyWheelView.DataModel.WasTierLevelChanged);
                }
            }
        }

        /// <summary>
        /// Chooses the animation for the wheel type just assigned. A propose-to-buy wheel decorates
        /// its purchase button and plays the purchase animation at the same time.
        /// </summary>
        private Task GetUpdateWheelAnimationAsync()
        {
            switch (_currentWheel.type)
            {
                case WheelSpinType.NormalSpin:
                    return Task.CompletedTask;
                case WheelSpinType.EliteSpin:
                    return _dailyWheelView.EnableEliteSpinAsync();
                case WheelSpinType.PaidSpin:
                    return _dailyWheelView.EnableGoldSpinAsync();
                case WheelSpinType.ProposeToBuySpin:
                    return Task.WhenAll(DecoratePurchaseButtonAsync(), _dailyWheelView.EnablePurchaseWithRewardAnimAsync());
                default:
                    return Task.CompletedTask;
            }
        }


        /// <summary>
        /// The wedge list is built on a background thread. If the controller died meanwhile, the
        /// backgrounds and reward views just created are disposed and a new empty result is
        /// returned instead of the list.
        /// </summary>
        private async Task<OperationResult<List<WedgeRewardEntity>>> CreateWedgeRewardsAsync()
        {
            var result = await AsyncOps.TryOnBackgroundThread(() =>
                CreateWedgeRewards(_dailyBonusFacade.DailyWheelInfo.DailyBonusWheel.wedges), StopToken);

            if (result.IsCompleted && !IsControllerAlive)
            {
                result.Result.ForEach(w =>
                {
                    w.WedgeBackground.Dispose();
                    w.RewardView.Dispose();
                });
                return new OperationResult<List<WedgeRewardEntity>>();
            }

            return result;
        }

        /// <summary>
        /// The banner reward view and the PRS icon view are created together on background threads,
        /// and nothing is shown unless that combined creation completes. After showing the win, the
        /// flow waits for the first collect click, plays the collect animation and then hands the
        /// fly reward over with the remaining-rewards settings.
        /// </summary>
        private async Task ShowWinRewardsAsync(RewardModel collectBannerReward, RewardModel flyReward, int wedgeNumber)
        {
            var resultOperation =
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(collectBannerReward), StopToken),
                    () => AsyncOps.TryOnBackgroundThread(_oneRewardTierViewFactory.CreateIconView, StopToken),
                    StopToken);

            if (resultOperation.IsCompleted)
            {
                var (rewardView, prsIconView) = resultOperation.Result;
                using (rewardView)
                using (prsIconView)
                {
                    _dailyWheelView.ShowWinRewards(collectBannerReward, rewardView, prsIconView, wedgeNumber);

                    try
                    {
                        await new Flow(StopToken, "ShowWinRewards Flow")
                            .WithTask(() => TaskUtils.FromEvent(e => _dailyWheelView.CollectClicked += e,
                                e => _dailyWheelView.CollectClicked -= e, StopToken))
                            .WithTask(_dailyWheelView.CollectRewardAnimationAsync)
                            .WithTask(async () =>
                            {
                                using (var childViewContext = ViewContext.CreateChild())
                                {
                                    await _rewardsHandler.HandleAsync(this, new[] {flyReward},
                                        RewardsHandlerSettings.RemainingRewardsHandlerSettings, childViewContext);
                                }
                            })
                            .Run()
                            .WithFastCancellation(StopToken);
                    }
                    catch (OperationCanceledException)
                    {
                        if (IsControllerAlive)
                        {
                            throw;
                        }
                    }

                    // The views are detached from the scene with Dispose mode if they still have a
                    // parent, in addition to the using blocks around them.
                    if (rewardView.HasParent())
                    {
                        rewardView.RemoveFromParent(ComponentRemoveMode.Dispose);
                    }

                    if (prsIconView.HasParent())
                    {
                        prsIconView.RemoveFromParent(ComponentRemoveMode.Dispose);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the top-panel visit animator that matches the reward type. The returned fly task
        /// completes when the widget animation calls FlyFinishAction; TrySetResult makes repeated
        /// calls harmless. Any other reward type has no widget, so its fly task is completed at
        /// once and its animation task is already completed.
        /// </summary>
        private async Task<(IDisposable Registration, Task AnimationTask, Task FlyTask)> RegisterTopPanelAnimationAsync(RewardModel reward)
        {
            var flyCompletionSource = new TaskCompletionSource<Unit>();
            IDisposable registration;
            Task animationTask;
            void FlyFinishAction() => flyCompletionSource.TrySetResult(Unit.Nothing);

            switch (reward.Type)
            {
                case RewardType.Coins:
                    registration = await RegisterFlyRewardAnimationAsync(reward, FlyFinishAction, _coinsVisitAnimator.RegisterAnimationAsync);
                    animationTask = _coinsVisitAnimator.Result;
                    break;
                case RewardType.Credits:
                    registration = await RegisterFlyRewardAnimationAsync(reward, FlyFinishAction, _creditsVisitAnimator.RegisterAnimationAsync);
                    animationTask = _creditsVisitAnimator.Result;
                    break;
                case RewardType.Powerups:
                    registration = await RegisterFlyRewardAnimationAsync(reward, FlyFinishAction, _powerUpsVisitAnimator.RegisterAnimationAsync);
                    animationTask = _powerUpsVisitAnimator.Result;
                    break;
                default:
                    registration = Disposable.NullDisposable;
                    animationTask = Task.CompletedTask;
                    FlyFinishAction();
                    break;
            }

            return (registration, animationTask, flyCompletionSource.Task);
        }

        /// <summary>
        /// Builds the flying reward view on a background thread and registers a callback that the
        /// animator calls with the target widget. While the controller is alive, the returned
        /// disposable owns both the registration and the view. If the controller died during the
        /// await, both are disposed at once and a null disposable is returned.
        /// </summary>
        private async Task<IDisposable> RegisterFlyRewardAnimationAsync(RewardModel reward, Action flyFinishAction,
            Func<Func<ICollectibleView, Task>, Task<IDisposable>> registerAnimation)
        {
            var result = await AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(reward), StopToken);
            if (result.IsCompleted)
            {
                var rewardView = result.Result;
                var registeredAnimation = await registerAnimation(
                    widget => PlayTopPanelWidgetAnimationAsync(widget, rewardView, flyFinishAction));

                if (IsControllerAlive)
                {
                    return new Disposable(() =>
                    {
                        registeredAnimation.Dispose();
                        rewardView.Dispose();
                    });
                }
                else
                {
                    registeredAnimation.Dispose();
                    rewardView.Dispose();
                }
            }

            return Disposable.NullDisposable;
        }

        /// <summary>
        /// Moves the widget from its top-panel parent into this tab's view as the last child and
        /// gives it an origin of half its height on both axes. For a height of 80 the origin is
        /// (40, 40), and the position becomes the parent's world position mapped into the tab view
        /// plus (40, 40), which compensates for the new origin.
        /// </summary>
        private async Task PlayTopPanelWidgetAnimationAsync(ICollectibleView widgetView, IContentView rewardView,
            Action flyFinishAction)
        {
            var parent = widgetView.Content.Parent as ContainerNode;
            var oldOrigin = widgetView.Content.TransformModel.Origin;
            var oldPosition = widgetView.Content.TransformModel.Position;
            var oldDrawOrder = widgetView.Content.DrawOrder;

            try
            {
                parent.RemoveChild(widgetView);
                ViewContext.View.AddChildAsLast(widgetView);

                var origin = new Vector2D(widgetView.Content.BoundingRect.Height / 2,
                    widgetView.Content.BoundingRect.Height / 2);
                var position = ViewContext.View.TransformModel.InvertTransformVector(parent.TransformModel.WorldTransform.Position) + origin;
                widgetView.Content.TransformModel.Position = position;
                widgetView.Content.TransformModel.Origin = origin;

                await _dailyWheelView.FlyRewardAnimationAsync(rewardView, widgetView.Content, ViewContext.View, StopToken);

                // The collect animation runs only after the reward has flown to the widget; the
                // finish action that completes the fly task comes last.
                await widgetView.CollectAnimationAsync().WithFastCancellation(StopToken);

                flyFinishAction();
            }
            catch (OperationCanceledException)
            {
                if (IsControllerAlive)
                {
                    throw;
                }
            }
            finally
            {
                ViewContext.View.RemoveChild(widgetView);
                widgetView.Content.TransformModel.Origin = oldOrigin;
                widgetView.Content.TransformModel.Position = oldPosition;
                widgetView.Content.DrawOrder = oldDrawOrder;
                parent.AddChild(widgetView);
            }
        }

        /// <summary>
        /// Each wedge uses only the first reward of its container, and each standard background
        /// gets colour index wedgeIndex plus offset. The offset rises at most once, after the first
        /// white or black wedge, and only when the cached colour count is even. With 4 colours and
        /// wedges colour, colour, white, colour, the last one gets index 3 + 1 = 4, which is colour
        /// 0. If a white wedge comes before any standard one, no count is cached yet and no offset
        /// is added.
        /// </summary>
        private List<WedgeRewardEntity> CreateWedgeRewards(Dictionary<int, WedgeDto> wedges)
        {
            var wedgeList = new List<WedgeRewardEntity>(wedges.Count);

            var needAddWhiteWedgeColorOffset = false;
            var currentWeightColorOffset = 0;
            var wedgeIndex = 0;

            foreach (var wedgeDtoItem in wedges)
            {
                // When disposal has been requested, the views already built are disposed and the
                // list is emptied, so callers receive an empty list.
                if (DisposeToken.IsCancellationRequested)
                {
                    foreach (var wedge in wedgeList)
                    {
                        wedge.RewardView.Dispose();
                        wedge.WedgeBackground.Dispose();
                    }

                    wedgeList.Clear();


                    break;
                }

                var reward = _rewardConverter.Convert(wedgeDtoItem.Value.reward_container.rewards.First());

                var rewardView = _rewardViewFactory.Create(reward);
                var wedgeRewardInfoModel = wedgeDtoItem.Value.wedge_reward_info.ToModel();
                var wedgeRewardEntity = new WedgeRewardEntity(wedgeDtoItem.Value.number, rewardView, reward,
                    wedgeRewardInfoModel, CreateWedgeBackground(wedgeDtoItem.Value.type, wedgeIndex++ + currentWeightColorOffset),
                    wedgeDtoItem.Value.type);

                wedgeList.Add(wedgeRewardEntity);

                if (!needAddWhiteWedgeColorOffset && NeedAddWedgeColorOffset(wedgeDtoItem.Value.type))
                {
                    currentWeightColorOffset++;
                    needAddWhiteWedgeColorOffset = true;
                }
            }

            return wedgeList;
        }

        /// <summary>
        /// True only for a white or black wedge, and only if a colour count is already cached for
        /// the current wheel id and that count is even.
        /// </summary>
        private bool NeedAddWedgeColorOffset(WedgeType wedgeType)
            => wedgeType.In(WedgeType.White, WedgeType.Black)
                && _wedgeColorCountMap.TryGetValue(_currentWheel.wheel_id, out var colorCount)
                && colorCount % 2 == 0;

        /// <summary>
        /// Black and white wedges load fixed views. Every other type loads the standard wedge view
        /// for the current WheelType, whose colour is the index modulo the cached count; index 5
        /// with 3 colours gives colour 2.
        /// </summary>
        private IContentView CreateWedgeBackground(WedgeType wedgeType, int wedgeIndex)
        {
            switch (wedgeType)
            {
                case WedgeType.Black:
                    return _uiFactory.Create<RemoteResourceContentView>(_dailyBonusPathProvider.BlackWedgeViewPath);
                case WedgeType.White:
                    return _uiFactory.Create<RemoteResourceContentView>(_dailyBonusPathProvider.WhiteWedgeViewPath);
                default:
                    var wedgeBackgroundView = _uiFactory.Create<IWedgeBackgroundView>(_dailyBonusPathProvider.GetWedgeViewPath(WheelType));
                    var colorCount = GetWedgeColorCount(wedgeBackgroundView);
                    wedgeBackgroundView.SetColor(wedgeIndex % colorCount);

                    return wedgeBackgroundView;
            }
        }

        /// <summary>
        /// The count is read once per wheel id from the first standard background created for that
        /// wheel, and later wedges reuse the cached value.
        /// </summary>
        private int GetWedgeColorCount(IWedgeBackgroundView wedgeBackgroundView)
        {
            if (!_wedgeColorCountMap.TryGetValue(_currentWheel.wheel_id, out var colorCount))
            {
                colorCount = wedgeBackgroundView.GetColorsCount();
                _wedgeColorCountMap[_currentWheel.wheel_id] = colorCount;
            }

            return colorCount;
        }

        /// <summary>
        /// If payment rewards were not handled, the featured system's own handler runs and the
        /// purchase button is enabled again. After a completed payment, the rendering model is
        /// cleared so that no further payment events are consumed. A new wheel is then requested
        /// with the flow-specific request, and if a wheel is available it is updated without
        /// redrawing rewards and spun directly, which bypasses the guard in OnSpinClicked.
        /// </summary>
        private async void HandlePaymentEvent(FeaturedSystemPaymentEvent paymentEvent)
        {
            if ((await HandlePaymentRewardsAsync(paymentEvent.Ticket)).IsCancelled)
            {
                await _featuredSystemPaymentEventHandler.HandleAsync(this, paymentEvent, StopToken);
                if (!IsControllerAlive)
                {
                    return;
                }

                await _dailyWheelView.EnablePurchaseAsync();
                return;
            }

            _renderingModel = null;
            // A maintenance popup does not stop this flow; only a dead controller does.
            await CheckOneRewardMaintenanceAsync();
            if (!IsControllerAlive)
            {
                return;
            }

            DispatchBubblingEvent(DailyBonusDisableCloseEvent.Default);
            if ((await RequestWheelDataAsync()).IsCancelled)
            {
                DispatchBubblingEvent(DailyBonusFailedEvent.Default);
                return;
            }

            // The request succeeded but the facade reports no available wheel; an error popup is
            // shown in the tab's own view context and the parent is told the bonus failed.
            if (!_dailyBonusFacade.DailyWheelInfo.IsWheelAvailable)
            {
                await _errorHandler.HandleWithErrorPopupAsync(
                    new ReportableError(50012,
                        "Can't get wheel after purchase."),
                    ViewContext, StopToken);
                
                DispatchBubblingEvent(DailyBonusFailedEvent.Default);
                return;
            }

            await new Flow(StopToken, "Daily Wheel Purchase Complete Flow")
                .WithTask(() => UpdateWheelAsync(false))
                .WithTask(SpinWheelAsync)
                .Run();
        }

        /// <summary>
        /// Only a Completed ticket counts as success. Its rewards go to the handler with the
        /// purchase-completed settings, or, when there are none, a success popup shows the cost.
        /// Every other status is reported and returns Cancelled, which sends HandlePaymentEvent
        /// down its fallback path.
        /// </summary>
        private async Task<IOperationResult> HandlePaymentRewardsAsync(PaymentTicket paymentTicket)
        {
            if (paymentTicket.Status == PaymentStatus.Completed)
            {
                var rewards = paymentTicket.Rewards;
                using (var childViewContext = ViewContext.CreateChild())
                {
                    if (rewards.Any())
                    {
                        await _rewardsHandler.HandleAsync(this, rewards,
                            RewardsHandlerSettings.DailyBonusPurchaseCompletedHandlerSettings, childViewContext);
                    }
                    else
                    {
                        // A cash product's Cost is used as given, while an in-game currency
                        // product's Cost is converted with ToString; any other payment type is
                        // treated as in-game currency by the cast.
                        var cost = paymentTicket.PaymentType == PaymentType.Cash
                                        ? ((CashPaymentProduct)paymentTicket.Product).Cost
                                        : ((InGameCurrencyPaymentProduct)paymentTicket.Product).Cost.ToString();

                        var result = await _showPopupCommand
                                          .CreateAndShowPopupAsync<IPaymentsSuccessPopup, Unit>(childViewContext,
                                                  StopToken,
                                                  p => p.SetCost(cost),
                                                  showingBehavior: null);

                        if (result.IsCompleted)
                        {
                            // The analytics event is sent only if the success popup finished as
                            // completed.
                            _eventStream.SendAsync(GeneratedEvents.PURCHASE_COMPLETED_POPUP(nameof(DailyBonusWheelTabController)));
                        }
                    }
                }

                return OperationResult.Completed;
            }

            ReportPaymentError(paymentTicket);
            return OperationResult.Cancelled;
        }

        /// <summary>
        /// The error context carries the wheel id, or null when there is no wheel info or wheel,
        /// and the ticket status as a string.
        /// </summary>
        private void ReportPaymentError(PaymentTicket paymentTicket)
        {
            var context = new PurchaseDailyWheelErrorContext(
                    _dailyBonusFacade.DailyWheelInfo?.DailyBonusWheel?.wheel_id,
                    paymentTicket.Status.ToReliableString());

            var errorCode = GetErrorCodeForPaymentFlowStatus(paymentTicket.Status);

            _errorHandler.Handle(new ReportableError(errorCode,
                "Can't purchase wheel. See purchase log for details") {ErrorContext = context});
        }

        /// <summary>
        /// Failed and Error share one code, and any status not listed falls through to the default
        /// code.
        /// </summary>
        private static int GetErrorCodeForPaymentFlowStatus(PaymentStatus status)
        {
            switch (status)
            {
                case PaymentStatus.Failed:
                case PaymentStatus.Error:
                    return 50015;
                case PaymentStatus.Canceled:
                    return 50016;
                case PaymentStatus.NeedRecovery:
                    return 50017;
                case PaymentStatus.Unrecoverable:
                    return 50018;
                default:
                    return 50008;
            }
        }

        /// <summary>
        /// The request comes from the flow map for this tab's flow type, with a connection-lost
        /// popup, a popup for invalid wheel data and a general popup for recoverable errors, all
        /// shown in one child view context.
        /// </summary>
        private async Task<IOperationResult> RequestWheelDataAsync()
        {
            using (var errorViewContext = ViewContext.CreateChild())
            {
                return await _executionStrategyBuilderFactory()
                             .ShowConnectionLostPopupIfNoInternet(errorViewContext, StopToken)
                             .ShowErrorPopupIf<DailyBonusInvalidWheelDataException>(50004,
                                 errorViewContext, StopToken)
                             .ShowErrorPopupIfRecoverableException(Errors.DailyBonusGetWheelError,
                                 errorViewContext, StopToken)
                             .Build()
                             .ExecuteAsync(() => _controllerFlowTypeMap[_controllerFlowType].GetWheel(), StopToken);
            }
        }

        /// <summary>
        /// Holds the wheel request delegate for one flow type; the entries are created only in
        /// InitializeControllerFlowMap.
        /// </summary>
        private sealed class ControllerFlow
        {
            public Func<Task> GetWheel { get; set; }
        }
    }
}
