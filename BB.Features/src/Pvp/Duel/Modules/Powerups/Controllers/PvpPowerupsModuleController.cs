/*
 * Coordinates the duel's powerup module. When the duel starts loading, it registers steps in the
 * countdown, in-progress and finished flows. Those steps load the UI config, create the user and
 * opponent powerup controllers and two bar controllers, raise the show and bar-start requests, and
 * later dispose the bars and remove the controllers. It also turns server messages into local
 * events. A fog use is recorded on the user or opponent model depending on who was targeted, then
 * raised as a fog request for the other side. A failure for the current user becomes a failed
 * event carrying the bar's current value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Ixtalor;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Controllers
{
    internal class PvpPowerupsModuleController : PvpModuleController<IPvpPowerupsInfoProvider>
    {
        /// <summary>
        /// Filled by AddPowerupBarControllers and disposed by StopPowerupBar; it holds the user bar
        /// and the opponent bar, in that order.
        /// </summary>
        private readonly List<ControllerBase> _powerupBarControllers = new List<ControllerBase>();
        private readonly IPvpDataContext _context;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpPowerupsViewsFactory _viewsFactory;
        private readonly IPvpDuelFlowBuilder _flowBuilder;

        /// <summary>
        /// Stays null until AddPowerupsControllersAsync succeeds, which is why removal goes through
        /// RemoveIfNotNull.
        /// </summary>
        private PvpOpponentPowerupsController _opponentPowerupsController;
        private PvpUserPowerupsController _userPowerupsController;

        public PvpPowerupsModuleController(
            IPvpDataContext context,
            ICreateControllerCommand createControllerCommand,
            IPvpDuelEventBus duelEventBus,
            IPvpPowerupsViewsFactory viewsFactory,
            IPvpDuelFlowBuilder flowBuilder,
            IPvpAssetsLoader assetsLoader,
            IPvpPowerupsInfoProvider provider
        ) : base(assetsLoader, provider)
        {
            _context = context;
            _createControllerCommand = createControllerCommand;
            _duelEventBus = duelEventBus;
            _viewsFactory = viewsFactory;
            _flowBuilder = flowBuilder;
        }

        /// <summary>
        /// The two fog subscriptions use opposite target filters, so each fog message reaches
        /// exactly one of them. If the current user is the target, the opponent used fog; otherwise
        /// the user did.
        /// </summary>
        protected override IDisposable[] SubscribeForMessages() =>
        new[]
            {
                _duelEventBus.SubscribeIf<PvpPowerupFailedDto>(OnPowerupFailedDto, dto => _context.Event.IsCurrentUser(dto.userId)),
                _duelEventBus.SubscribeIf<PvpFogUsedDto>(OnUserFogPowerupUsed, dto => !_context.Event.IsCurrentUser(dto.targetUserId)),
                _duelEventBus.SubscribeIf<PvpFogUsedDto>(OnOpponentFogPowerupUsed, dto => _context.Event.IsCurrentUser(dto.targetUserId)),
                _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading)
            };


        /// <summary>
        /// Only registers work; nothing runs here. Each step is tied to its flow and priority
        /// constant, so adding the controllers, showing them, starting the bar and tearing down all
        /// happen within the duel flow.
        /// </summary>
        private void OnDuelLoading(PvpDuelLoadingEvent @event)
        {
            _flowBuilder.DuelCountdownFlowBuilder.WithTask(
            AddPowerupsControllersAsync, PvpDuelCountdownFlowStepPriority.AddPowerups);
            _flowBuilder.DuelCountdownFlowBuilder.WithTask(
            ShowPowerupsAsync, PvpDuelCountdownFlowStepPriority.ShowPowerups);
            _flowBuilder.DuelInProgressFlowBuilder.WithVoid(
            StartPowerupBar, PvpDuelInProgressFlowStepPriority.StartPowerupBar);
            _flowBuilder.DuelFinishedFlowStepBuilder.WithVoid(
            StopPowerupBar, PvpDuelFinishedFlowStepPriority.StopPowerupBar);
            _flowBuilder.DuelFinishedFlowStepBuilder.WithVoid(
            StopPowerupsControllers, PvpDuelFinishedFlowStepPriority.RemovePowerups);
        }

        /// <summary>
        /// Does nothing for a controller that was never created, for example when creation was
        /// cancelled or the module stopped first.
        /// </summary>
        private void StopPowerupsControllers(PvpDuelFlowContext context, CancellationToken token)
        {
            this.RemoveIfNotNull(_userPowerupsController);
            this.RemoveIfNotNull(_opponentPowerupsController);
        }

        private async Task AddPowerupsControllersAsync(PvpDuelFlowContext context, CancellationToken token)
        {
            // The config load uses the controller's StopToken, not the flow token. The liveness
            // check after the await stops work if the module was stopped while loading.
            PvpPowerupsUiConfig uiConfig = await _viewsFactory.LoadConfigAsync(StopToken);
            if (IsControllerDead)
                return;

            // The config is stored on the shared powerups model before the user and opponent
            // controllers are created from that model.
            InfoProvider.Powerups.SetConfig(uiConfig);

            // Both controllers are created together as one pair; the user controller gets the user
            // model and the opponent controller gets the opponent model.
            OperationResult<(PvpUserPowerupsController, PvpOpponentPowerupsController)> operation =
            await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createControllerCommand.CreateControllerAsync<PvpUserPowerupsController, PvpUserPowerupsController.Parameters>(
                new PvpUserPowerupsController.Parameters(InfoProvider.Powerups.User), cancellationToken: token),
                () => _createControllerCommand.CreateControllerAsync<PvpOpponentPowerupsController, PvpOpponentPowerupsController.Parameters>(
                new PvpOpponentPowerupsController.Parameters(InfoProvider.Powerups.Opponent), cancellationToken: token),
            token);
            if (operation.IsCancelled)
                return;

            // If the module died while the pair was being created, the new controllers are
            // disposed instead of added, so they are not left unowned.
            if (IsControllerDead)
            {
                operation.Result.Item1.DisposeIfNotNull();
                operation.Result.Item2.DisposeIfNotNull();
                return;
            }

            (PvpUserPowerupsController userController, PvpOpponentPowerupsController opponentController) = operation.Result;
            // The fields are assigned inside the AddController argument, so
            // StopPowerupsControllers can find each controller once it is added.
            AddController(_userPowerupsController = userController);
            AddController(_opponentPowerupsController = opponentController);
            AddPowerupBarControllers();
        }

        private void AddPowerupBarControllers()
        {
            // Both bars use the same controller type, so the string keys tell the two instances
            // apart; each bar is bound to its own side's Bar model.
            _powerupBarControllers.Add(
                _createControllerCommand.CreateAndAddControllerByKey<PvpPowerupBarController, PvpPowerupBarController.Parameters>(
                this,
                new PvpPowerupBarController.Parameters(InfoProvider.Powerups.User.Bar),
                "UserPowerupBar"));
            _powerupBarControllers.Add(
                _createControllerCommand.CreateAndAddControllerByKey<PvpPowerupBarController, PvpPowerupBarController.Parameters>(
                this,
                new PvpPowerupBarController.Parameters(InfoProvider.Powerups.Opponent.Bar),
                "OpponentPowerupBar"));
        }

        /// <summary>
        /// Chains the two show requests in a Flow bound to the step's token: powerups first, then
        /// the bar. Each raise itself uses StopToken.
        /// </summary>
        private Task ShowPowerupsAsync(PvpDuelFlowContext context, CancellationToken token)
        {
            return new global::Core.Utils.Flow(token, nameof(ShowPowerupsAsync))
                .WithTask(() => _duelEventBus.RaiseAsync(PvpShowPowerupsRequestedEvent.Default, StopToken))
                .WithTask(() => _duelEventBus.RaiseAsync(PvpShowPowerupBarRequestedEvent.Default, StopToken))
            .Run();
        }

        /// <summary>
        /// PvpUserPowerupsController handles this event by registering its per-tick timer callback,
        /// so bar updates start only in the in-progress flow.
        /// </summary>
        private void StartPowerupBar(PvpDuelFlowContext context, CancellationToken token)
        {
            _duelEventBus.Raise(PvpStartPowerupBarRequestedEvent.Default);
        }

        /// <summary>
        /// Disposes the bar controllers but leaves them in the list; DisposeIfNotNull tolerates
        /// entries that are null.
        /// </summary>
        private void StopPowerupBar(PvpDuelFlowContext context, CancellationToken token)
        {
            _powerupBarControllers.ForEach(c => c.DisposeIfNotNull());
        }

        /// <summary>
        /// Reached when someone other than the current user is the fog target, meaning the user
        /// used fog. The user model records the use at the message's time, and fog is then
        /// requested over the opponent's card. If the user's loadout has no FogOfWar, nothing
        /// happens.
        /// </summary>
        private void OnUserFogPowerupUsed(PvpFogUsedDto dto)
        {
            PvpUserPowerupModel model = InfoProvider.Powerups.User;

            if (model.TryGetIndex(PvpPowerupType.FogOfWar, out int index) &&
                model.TryGetPowerup(index, out PvpPowerupModel powerupModel))
            {
                model.UsePowerup(powerupModel, dto.GetTime());
                _duelEventBus.Raise(new PvpOpponentFogPowerupRequestedEvent(dto.durationMs));
            }
        }

        /// <summary>
        /// The mirror case: the current user is the target, so the opponent model records the use.
        /// PvpUserPowerupsController then shows fog on the user's card.
        /// </summary>
        private void OnOpponentFogPowerupUsed(PvpFogUsedDto dto)
        {
            PvpOpponentPowerupModel model = InfoProvider.Powerups.Opponent;

            if (model.TryGetIndex(PvpPowerupType.FogOfWar, out int index) &&
                model.TryGetPowerup(index, out PvpPowerupModel powerupModel))
            {
                model.UsePowerup(powerupModel, dto.GetTime());
                _duelEventBus.Raise(new PvpUserFogPowerupRequestedEvent(dto.durationMs));
            }
        }

        /// <summary>
        /// The bar value is sampled when the failure message arrives, not when the powerup was
        /// clicked.
        /// </summary>
        private void OnPowerupFailedDto(PvpPowerupFailedDto obj) =>
            _duelEventBus.Raise(new PvpPowerupFailedEvent(obj.powerupType, InfoProvider.Powerups.User.Bar.CurrentValue));
    }
}
