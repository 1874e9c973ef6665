/*
 * Registers the tutorial duel's steps in the duel flow when the duel starts loading; loading and
 * unloading the module finish at once. The starting flow connects to the game and records the duel
 * view. The countdown flow starts the timer and sets up the user profile in tutorial mode using
 * that recorded view. The in-progress flow creates the PvpTutorialController on the duel view's
 * content. The profile setup step therefore depends on the connect step having run first.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Commands;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Commands;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Timer;
using BB.Features.Pvp.Duel.Views;
using BB.Utils;


namespace BB.Features.Pvp.Duel.Modules.Tutorial.Controllers
{
    internal class PvpTutorialModuleController : PvpModuleControllerBase
    {
        private readonly IPvpSetupUserProfileCommand _setupUserProfileCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPvpDuelCommunicationService _communicationService;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpDuelFlowBuilder _duelFlowBuilder;
        private readonly IPvpDataContext _dataContext;
        private readonly IPvpTimer _timer;
        private IPvpDuelView _duelView;

        public PvpTutorialModuleController(IPvpSetupUserProfileCommand setupUserProfileCommand,
            ICreateControllerCommand createControllerCommand, IPvpDuelCommunicationService communicationService, 
            IPvpDuelEventBus duelEventBus, IPvpDuelFlowBuilder duelFlowBuilder,
            IPvpDataContext dataContext, IPvpTimer timer)
        {
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
            _duelEventBus = duelEventBus;
            _duelFlowBuilder = duelFlowBuilder;
            _dataContext = dataContext;
            _timer = timer;
            _setupUserProfileCommand = setupUserProfileCommand;
        }

        protected override IDisposable[] SubscribeForMessages()
        {
            return new IDisposable[]
            {
                _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading)
            };
        }

        protected override Task<PvpModuleOperationResult> OnLoadAsync()
        {
            return Task.FromResult(PvpModuleOperationResult.Completed);
        }

        protected override PvpModuleOperationResult OnUnload()
        {
            return PvpModuleOperationResult.Completed;
        }

        private void OnDuelLoading(PvpDuelLoadingEvent a)
        {
            // The connect step also stores the duel view that later steps in this controller read.
            _duelFlowBuilder.DuelStartingFlowBuilder
                            .WithTask(ConnectToGameAsync, PvpDuelStartingFlowStepPriority.ConnectToGame);
            
            // The tutorial controller is created only once the duel is in progress, not at load
            // time.
            _duelFlowBuilder.DuelInProgressFlowBuilder
                            .WithVoid(StartTutorialFlow, PvpDuelInProgressFlowStepPriority.StartTutorialFlow);

            // Both countdown steps carry their own priority values; the flow builder receives them
            // with the steps.
            _duelFlowBuilder.DuelCountdownFlowBuilder
                            .WithVoid(StartPvpTimer, PvpDuelCountdownFlowStepPriority.StartPvpTimer)
                            .WithVoid(SetupDuelProfiles, PvpDuelCountdownFlowStepPriority.SetupDuelProfiles);
        }

        /// <summary>
        /// Reads _duelView, which is set only in ConnectToGameAsync, so it requires the starting
        /// flow to have run.
        /// </summary>
        private void SetupDuelProfiles(PvpDuelFlowContext a, System.Threading.CancellationToken token)
        {
            _setupUserProfileCommand.Execute(_dataContext.Event.CurrentDuel.User, _duelView.UserProfile);
            // Switches the duel view to tutorial mode after the user's profile has been applied to
            // it.
            _duelView.SetTutorialMode();
        }

        private void StartPvpTimer(PvpDuelFlowContext a, System.Threading.CancellationToken token)
        {
            // The timer starts from the server's duel start time rather than from the moment this
            // step runs.
            _timer.Start(_dataContext.Event.CurrentDuel.ServerDuelStartTime);
        }

        private async Task ConnectToGameAsync(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            // Stored before the await so it is set even if the connection is later cancelled.
            _duelView = context.DuelView;
            // The connection uses the controller's StopToken, not the flow's token parameter.
            var connectionResult = await _communicationService.ConnectAsync(StopToken);
            
            // Cancellation and a controller stopped during the await are treated alike, and both
            // bubble the same error. Nothing follows, so no early return is needed.
            if (connectionResult.IsCancelled || IsControllerDead)
            {
                DispatchBubblingEvent(new 
                    PvpErrorEvent(113019,
                    "Failed to get tutorial config"));    
            }
        }

        private void StartTutorialFlow(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            // The new controller is parented to this module controller, and its canvas is the duel
            // view's content.
            _createControllerCommand.CreateAndAddController<PvpTutorialController>(this, canvas: context.DuelView.Content);
        }
    }
}
