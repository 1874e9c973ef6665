/*
 * Runs the Lightning room module. The constructor builds an asset loader from the module id and
 * path resolver. Initialization registers two badge priority items with the room priority service.
 * Loading fetches the module assets and then the Lightning config, falling back to a default
 * config. When the room basis is activated, the module creates widget controllers asynchronously,
 * choosing which ones by the pre-round widget type in the info model. Disposal unregisters the
 * priority items, cancels pending widget creation and removes any widget controllers that were
 * created.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.JackpotWidget;
using BB.Bingo.RoomModules.Lightning.PreRoundBffWidget;
using BB.Bingo.Common.PriorityItemsService;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.Lightning
{
    internal class LightningModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ILightningPathResolver _pathResolver;
        private readonly ILightningInfoProvider _lightningInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        /// <summary>
        /// Built once in the constructor and loaded in OnLoadAsync before the config is requested.
        /// </summary>
        private readonly global::BB.Bingo.Common.Interfaces.ILoader _moduleAssetsLoader;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        private LightningJackpotWidgetController _jackpotWidgetController;
        private LightningJackpotInRoundWidgetController _jackpotInRoundWidgetController;
        private LightningPreRoundBffWidgetController _preRoundBffWidgetController;

        /// <summary>
        /// Set in OnInitialize and passed back to UnregisterItem in OnDispose, so OnInitialize must
        /// run before disposal.
        /// </summary>
        private ObservablePriorityItem<PreRoundPromoTimerBadgePriority> _preRoundPromoTimerBadgePriorityItem;
        private ObservablePriorityItem<RoundBadgePriority> _roundBadgeControllerPriorityItem;

        /// <summary>
        /// Linked to StopToken, so stopping the module cancels widget creation that is still
        /// pending. It is replaced on every activation event and cancelled and cleared in
        /// DeactivateWidgets.
        /// </summary>
        private CancellationTokenSource _createWidgetControllersTokenSource;

        public LightningModuleController(ICreateControllerCommand createControllerCommand, IResourceConfigLoader resourceConfigLoader, 
            ILightningPathResolver pathResolver, ILightningInfoProvider lightningInfoProvider, IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder, 
            IBingoRoomPriorityService bingoRoomPriorityService, IBingoRoomLayoutView bingoRoomLayoutView)
        {
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _lightningInfoProvider = lightningInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(lightningInfoProvider.Id)
                .WithBundlesContainer(pathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _preRoundPromoTimerBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor<PreRoundPromoTimerBadgePriority>("PreRoundPromoTimerBadge", PreRoundPromoTimerBadgePriority.Lightning, true);
            _roundBadgeControllerPriorityItem = _bingoRoomPriorityService.RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.Lightning, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // A cancelled load returns here without loading assets or setting any config on the
            // info provider.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            var config = await _resourceConfigLoader.GetConfigAsync<LightningConfig>(_pathResolver.ResolveConfigPath(), token);

            // When the fetch result is not completed, LightningConfig.Default is stored instead,
            // so later reads of the info model still find a config.
            _lightningInfoProvider.SetConfig(config.IsCompleted ? config.Result : LightningConfig.Default);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_preRoundPromoTimerBadgePriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_roundBadgeControllerPriorityItem);

            DeactivateWidgets();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Each activation disposes the previous token source without cancelling it. The new
            // linked source is then used for the widgets created by this activation.
            if (e is RoomBasisWasActivated)
            {
                _createWidgetControllersTokenSource?.Dispose();
                _createWidgetControllersTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
                {
                    // PreRoundBff creates the in-round jackpot widget plus the pre-round BFF
                    // widget, and every other type creates only the plain jackpot widget. The
                    // Activate methods are async void and not awaited, so creation runs in the
                    // background and this handler returns true at once.
                    switch (_lightningInfoProvider.InfoModel.PreRoundWidgetType)
                    {
                        case PreRoundWidgetType.PreRoundBff:
                            ActivateJackpotInRoundWidget(_createWidgetControllersTokenSource.Token);
                            ActivatePreRoundBffWidget(_createWidgetControllersTokenSource.Token);
                            break;
                        default:
                            ActivateJackpotWidget(_createWidgetControllersTokenSource.Token);
                            break;
                    }
                }

                return true;
            }

            // Every event other than RoomBasisWasActivated is left to the base controller.
            return base.HandleEvent(e);
        }

        private void DeactivateWidgets()
        {
            // Cancelling comes first so creation calls still in flight see the token as cancelled.
            // The source is then disposed and nulled so the next activation makes a fresh one.
            _createWidgetControllersTokenSource?.Cancel();
            _createWidgetControllersTokenSource?.Dispose();
            _createWidgetControllersTokenSource = null;
            
            // Each widget is removed only if it was set, and its field is then cleared, so a
            // second call finds only nulls.
            this.RemoveIfNotNull(_preRoundBffWidgetController);
            _preRoundBffWidgetController = null;
            
            this.RemoveIfNotNull(_jackpotWidgetController);
            _jackpotWidgetController = null;
            
            this.RemoveIfNotNull(_jackpotInRoundWidgetController);
            _jackpotInRoundWidgetController = null;
        }

        /// <summary>
        /// The widget is parented to the first over-card-selection rack placeholder of the purchase
        /// bundles view. Because the method is async void, the caller never sees its outcome.
        /// </summary>
        private async void ActivatePreRoundBffWidget(CancellationToken token)
        {
            var preRoundBffWidgetView = _bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0);
            
            var preRoundBffWidgetControllerResult = await _createControllerCommand.CreateControllerAsync<
                LightningPreRoundBffWidgetController>(null, ViewContext, preRoundBffWidgetView, null, token);
            
            // If the result is not completed, the field stays null and no child controller is
            // added.
            if (preRoundBffWidgetControllerResult.IsCompleted)
            {
                _preRoundBffWidgetController = preRoundBffWidgetControllerResult.Result;
                AddController(_preRoundBffWidgetController);
            }
        }

        /// <summary>
        /// The widget is parented to the module's Canvas. It is added as a child controller only
        /// when creation completes.
        /// </summary>
        private async void ActivateJackpotWidget(CancellationToken token)
        {
            var jackpotWidgetControllerResult = await _createControllerCommand.CreateControllerAsync<
                LightningJackpotWidgetController>(null, ViewContext, Canvas, null, token);
            
            if (jackpotWidgetControllerResult.IsCompleted)
            {
                _jackpotWidgetController = jackpotWidgetControllerResult.Result;
                AddController(_jackpotWidgetController);
            }
        }

        /// <summary>
        /// The widget shares the Canvas parent with the plain jackpot widget, but the switch in
        /// HandleEvent creates only one of the two for a given widget type.
        /// </summary>
        private async void ActivateJackpotInRoundWidget(CancellationToken token)
        {
            var jackpotInRoundWidgetControllerResult = await _createControllerCommand.CreateControllerAsync<
                LightningJackpotInRoundWidgetController>(null, ViewContext, Canvas, null, token);
            
            if (jackpotInRoundWidgetControllerResult.IsCompleted)
            {
                _jackpotInRoundWidgetController = jackpotInRoundWidgetControllerResult.Result;
                AddController(_jackpotInRoundWidgetController);
            }
        }
    }
}
