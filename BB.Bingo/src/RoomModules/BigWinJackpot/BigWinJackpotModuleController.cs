/*
 * Runs the big win jackpot module through its load, start, stop and event stages. The constructor
 * builds an asset loader from the module id with the path resolver as its bundle container.
 * OnLoadAsync loads those assets and then the indicator config, and stores the config on the info
 * provider. Between OnStart and OnStop the communication service runs and jackpot win
 * notifications reach OnJackpotWon. That handler filters wins by the user's round state and by
 * indicator mode, and records the ones that pass as LastWinner on the info provider.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Badge;
using BB.Bingo.RoomModules.BigWinJackpot.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Communication.Services;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.ResourceConfig;
using BB.Utils;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;

namespace BB.Bingo.RoomModules.BigWinJackpot
{
    using Ioc;

    internal class BigWinJackpotModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IBigWinJackpotCommunicationService _communicationService;
        private readonly IBigWinJackpotInfoProvider _infoProvider;
        private readonly IBigWinJackpotPathResolver _pathResolver;
        private readonly IBingoSession _bingoSession;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ILoader _moduleAssetsLoader;

        public BigWinJackpotModuleController(ICreateControllerCommand createControllerCommand,
                                             IResourceConfigLoader resourceConfigLoader,
                                             IBigWinJackpotCommunicationService communicationService,
                                             IBigWinJackpotInfoProvider infoProvider,
                                             IBigWinJackpotPathResolver pathResolver,
                                             IBingoSession bingoSession,
                                             IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
                                             IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
            _infoProvider = infoProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _bingoSession = bingoSession;
            _bffModuleInfoProvider = bffModuleInfoProvider;

            // The loader is built once, here, so infoProvider.Id must already be set when the
            // controller is constructed; OnLoadAsync then reuses it.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id).WithBundlesContainer(pathResolver).Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // Cancellation is checked after each awaited step, so a cancelled load returns quietly
            // and skips the remaining steps, including the config assignment.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            var indicatorConfigOperation = await _resourceConfigLoader
                                                 .GetConfigAsync<BigWinJackpotIndicatorConfig>(_pathResolver.ResolveIndicatorConfig(), token);

            // When the config operation reports it did not complete, Default is stored, so Config
            // is set whenever loading gets this far.
            _infoProvider.Config = indicatorConfigOperation.IsCompleted ? indicatorConfigOperation.Result : BigWinJackpotIndicatorConfig.Default;
        }

        protected override void OnStart()
        {
            _communicationService.Start();
            // The handler is removed again in OnStop, so wins are only handled while the module is
            // started.
            _communicationService.JackpotWon.Subscribe(OnJackpotWon);
        }

        protected override void OnStop()
        {
            _communicationService.Stop();
            _communicationService.JackpotWon.Unsubscribe(OnJackpotWon);
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Returning true marks the activation event as handled here; every other event
                // goes to the base class.
                case RoomBasisWasActivated _:
                    HandleRoomBasisWasActivatedEvent();
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        private void HandleRoomBasisWasActivatedEvent()
        {
            // The badge controller is created when the room basis becomes active, not during
            // loading, and this controller is passed to the command.
            _createControllerCommand.CreateAndAddController<BigWinJackpotBadgeController>(this);
        }

        private void OnJackpotWon(BigWinJackpotWinModel model)
        {
            // Wins are ignored unless the user is Spinning or Winning in the current round.
            if (!_bingoSession.Round.UserState.In(BingoUserState.Spinning, BingoUserState.Winning))
            {
                return;
            }

            var indicatorStates = _infoProvider.InfoModel.IndicatorStates.Values;
            var currentModeId = _bffModuleInfoProvider.GetCurrentModeIndex();
            int targetModeId;
            // If some indicator targets the current mode and some indicator is active, the last
            // active indicator's target is used.
            if (indicatorStates.Any(x => x.TargetModeId == currentModeId) && indicatorStates.Any(x => x.Active))
            {
                // The two Any checks need not match the same indicator: with current mode 2, A
                // targeting 2 but inactive and B targeting 5 and active, this branch picks 5. Last
                // takes the final active state in the dictionary's enumeration order.
                targetModeId = _infoProvider.InfoModel.IndicatorStates.Values.Last(x => x.Active).TargetModeId;
            }
            else if (_infoProvider.TryGetIndicatorState(currentModeId, out var targetMode))
            {
                targetModeId = targetMode.TargetModeId;
            }
            else
            {
                return;
            }

            // Only a win for the chosen mode is kept: with target 5, a model with ModeId 3 is
            // ignored and LastWinner keeps its previous value.
            if (targetModeId != model.ModeId)
            {
                return;
            }

            _infoProvider.LastWinner = model;
        }
    }
}
