/*
 * Hooks the matching screen into the duel flow. On every PvpDuelLoadingEvent it adds steps to the
 * starting, countdown, finished and opponent-not-found flow builders at fixed priorities. The
 * starting step creates a child PvpMatchingController and raises the show event for it, and the
 * countdown and opponent-not-found steps raise events that the child handles. The finished and
 * opponent-not-found builders also get a step that removes the child. The module controller and
 * its child communicate only through the duel event bus.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Commands;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.Matching.Controllers;
using BB.Features.Pvp.Duel.Modules.Matching.Events;
using Ioc;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Matching.Controllers
{
    internal class PvpMatchingModuleController : PvpModuleController<IPvpMatchingModuleInfoProvider>
    {
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpDuelFlowBuilder _duelFlowBuilder;
        private readonly IPvpDataContext _dataContext;
        private readonly ICreateControllerCommand _createControllerCommand;
        
        private PvpMatchingController _matchingController;

        public PvpMatchingModuleController(IPvpAssetsLoader assetsLoader,
            IPvpDuelEventBus duelEventBus, ICreateControllerCommand createControllerCommand,
            IPvpDuelFlowBuilder duelFlowBuilder,
            IPvpMatchingModuleInfoProvider infoProvider, IPvpDataContext dataContext) : base(assetsLoader, infoProvider)
        {
            _duelEventBus = duelEventBus;
            _createControllerCommand = createControllerCommand;
            _duelFlowBuilder = duelFlowBuilder;
            _dataContext = dataContext;
        }

        protected override IDisposable[] SubscribeForMessages()
        {
            return new[]
            {
                _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading),
            };
        }

        /// <summary>
        /// Steps are added to the builders each time this event arrives. Each step carries a
        /// priority value from the matching enum rather than relying on the order of these calls.
        /// </summary>
        private void OnDuelLoading(PvpDuelLoadingEvent @event)
        {
            _duelFlowBuilder
                .DuelStartingFlowBuilder
                .WithTask(ShowMatchingScreenAsync, PvpDuelStartingFlowStepPriority.ShowMatchingScreen);

            _duelFlowBuilder
                .DuelCountdownFlowBuilder
                .WithTask(FinishMatchingAsync, PvpDuelCountdownFlowStepPriority.FinishMatching);
        
            _duelFlowBuilder
                .DuelFinishedFlowStepBuilder
                .WithVoid(RemoveMatchingScreen, PvpDuelFinishedFlowStepPriority.RemoveMatchingScreen);
            
            _duelFlowBuilder
                .DuelOpponentNotFoundFlowStepBuilder
                .WithTask(ShowOpponentNotFoundAsync, PvpDuelOpponentNotFoundFlowStepPriority.ShowOpponentNotFound);
            
            _duelFlowBuilder
                .DuelOpponentNotFoundFlowStepBuilder
                .WithVoid(RemoveMatchingScreen, PvpDuelOpponentNotFoundFlowStepPriority.RemoveMatchingScreen);
        }

        private Task FinishMatchingAsync(PvpDuelFlowContext context, CancellationToken token)
        {
            return _duelEventBus.RaiseAsync(PvpFinishMatchingRequestedEvent.Default, StopToken);
        }

        /// <summary>
        /// Registered in both the finished and the opponent-not-found flows, so the child
        /// controller is removed on either outcome.
        /// </summary>
        private void RemoveMatchingScreen(PvpDuelFlowContext context, CancellationToken token)
        {
            this.RemoveIfNotNull(_matchingController, true);
        }
        
        private Task ShowMatchingScreenAsync(PvpDuelFlowContext context, CancellationToken token)
        {
            // The child is created with context.MinigameView.Matching. The show event is raised
            // only after the child is added, because PvpMatchingController handles that event.
            _matchingController = _createControllerCommand
                    .CreateAndAddController<PvpMatchingController>(this,
                            null, ViewContext, context.MinigameView.Matching);

            return _duelEventBus.RaiseAsync(PvpShowMatchingRequestedEvent.Default, StopToken);
        }
        
        private Task ShowOpponentNotFoundAsync(PvpDuelFlowContext context, CancellationToken token)
        {
            // Passes the current duel's matching status, which PvpMatchingController checks for
            // MatchingTimeout to decide whether to play the not-found animation.
            return _duelEventBus.RaiseAsync(
                    new PvpShowOpponentNotFoundRequestedEvent(_dataContext.Event.CurrentDuel.MatchingStatus), StopToken);
        }
    }
    
    internal interface IPvpMatchingModuleInfoProvider : IPvpModuleInfoProvider
    {
        /// <summary>
        /// Adds a settable opponent user model to the base module info.
        /// </summary>
        BB.Features.Pvp.Core.Models.PvpUserModel Opponent { get; set; }
    }
}
