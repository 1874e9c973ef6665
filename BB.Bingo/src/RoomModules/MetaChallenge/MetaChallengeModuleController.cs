/*
 * Shows the meta challenge widgets in the bingo room and checks for a conflict with the dice meta
 * module. The constructor builds an asset loader for this module's id, and OnLoadAsync loads those
 * assets once the base load is done. OnStart subscribes to three room events and OnStop removes
 * them. The widget is shown when the room basis is activated or a round summary starts, and
 * removed when a user round starts or the module stops. ActivateBffWidget chooses one of two
 * widget controllers and a placeholder from the info model. Only one controller reference is kept,
 * so each activation replaces the last widget.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.DiceMeta.Common;
using BB.Bingo.RoomModules.MetaChallenge.BffWidget;
using BB.Bingo.RoomModules.MetaChallenge.Common;
using BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.MetaChallenge
{
    internal class MetaChallengeModuleController : ModuleControllerBase
    {
        /// <summary>
        /// Room event hub: this class subscribes to three room events and raises a room error
        /// through it.
        /// </summary>
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly IMetaChallengeModuleInfoProvider _metaChallengeModuleInfoProvider;
        private readonly IDiceMetaModuleInfoProvider _diceMetaModuleInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;
        /// <summary>
        /// Asset loader built in the constructor for this module's id and path resolver, then used
        /// by OnLoadAsync.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// The one widget controller now shown, of either type, or null after DeactivateBffWidget.
        /// </summary>
        private ControllerBase _bffWidgetController;

        public MetaChallengeModuleController(
            BingoEventAggregator eventAggregator,
            IBingoRoomLayoutView roomLayoutView,
            IMetaChallengeModuleInfoProvider metaChallengeModuleInfoProvider,
            IDiceMetaModuleInfoProvider diceMetaModuleInfoProvider,
            IMetaChallengePathResolver metaChallengePathResolver,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            ICreateControllerCommand createControllerCommand,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _eventAggregator = eventAggregator;
            _roomLayoutView = roomLayoutView;
            _metaChallengeModuleInfoProvider = metaChallengeModuleInfoProvider;
            _diceMetaModuleInfoProvider = diceMetaModuleInfoProvider;
            _createControllerCommand = createControllerCommand;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;
            // The loader is tied to metaChallengeModuleInfoProvider.Id, so its bundles come from
            // the meta challenge module's own container.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(metaChallengeModuleInfoProvider.Id)
                .WithBundlesContainer(metaChallengePathResolver)
                .Build();
        }

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            
            // If the token was cancelled during the base load, the module's assets are not loaded
            // at all.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // Each handler is subscribed here and unsubscribed in OnStop with the same method
            // group, so the pairs must stay matched.
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundSummaryFlowCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundSummaryFlowCompleted);
            // Removes any visible widget and disposes the presenter when the module stops, as well
            // as unsubscribing.
            DeactivateBffWidget();
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            // This event is handled here and returns true without calling base.HandleEvent, so the
            // base class never sees it.
            if (e is RoomBasisWasActivated)
            {
                ActivateBffWidget();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnRoundSummaryStarted()
        {
            // An expired challenge shows no widget at round summary time; the room basis
            // activation path does not check this.
            if (!_metaChallengeModuleInfoProvider.InfoModel.IsExpired)
            {
                ActivateBffWidget();
            }
        }

        /// <summary>
        /// An async void method, so its callers don't wait for it and any exception after the await
        /// is not returned to them. Nothing is shown unless the info model asks for the badge.
        /// </summary>
        private async void ActivateBffWidget()
        {
            if (_metaChallengeModuleInfoProvider.InfoModel.AddBffBadge)
            {
                if (_metaChallengeModuleInfoProvider.InfoModel.WidgetType ==
                    Features.Communication.Authentication.Dto.PreRoundWidgetType.Bff)
                {
                    // Only the Bff branch sets up the presenter. It uses StopToken, so stopping
                    // the module can cancel this setup.
                    await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
                    
                    // The await may finish after the module has stopped or the presenter failed to
                    // set up. In either case no controller is created, so no widget is attached to
                    // a stopped controller.
                    if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
                    {
                        return;
                    }
                    
                    // Any earlier widget controller is removed before its reference is replaced.
                    this.RemoveIfNotNull(_bffWidgetController);
                    _bffWidgetController =
                        _createControllerCommand.CreateAndAddController<MetaChallengePreRoundBffWidgetController>(this,
                            null, ViewContext, _preGameRackEventWidgetWrapPresenter.Placeholder);
                }
                else
                {
                    // The top widget goes into the room layout's mid placeholder and does not use
                    // the presenter.
                    this.RemoveIfNotNull(_bffWidgetController);
                    _bffWidgetController =
                        _createControllerCommand.CreateAndAddController<MetaChallengePreRoundTopWidgetController>(this,
                            null, ViewContext, _roomLayoutView.OverRoomMidPlaceholder);
                }
            }
        }

        /// <summary>
        /// Safe to call when no widget exists, because RemoveIfNotNull skips null. Setting the
        /// field to null keeps a later call from removing the same controller twice.
        /// </summary>
        private void DeactivateBffWidget()
        {
            this.RemoveIfNotNull(_bffWidgetController);
            _bffWidgetController = null;
            _preGameRackEventWidgetWrapPresenter.Dispose();
        }

        private void OnUserRoundStarting()
        {
            DeactivateBffWidget();
        }

        private void OnEndRoundSummaryFlowCompleted()
        {
            // Both modules being active at the end of a round is reported as a room error with
            // code 35017; nothing else is changed here.
            if (_metaChallengeModuleInfoProvider.IsActive && _diceMetaModuleInfoProvider.IsActive)
            {
                _eventAggregator.Room.RoomError.Raise(
                    new BingoGameException(
                        35017,
                        "Dice meta event is became available, but Meta challenge is still active"));
            }
        }
    }
}
