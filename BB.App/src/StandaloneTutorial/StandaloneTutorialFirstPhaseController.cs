/*
 * Runs the first tutorial phase inside a child IoC scope that loads StandaloneRoundModule. It
 * starts a Flow with two tasks, one creating the round sounds controller and one running the
 * first-phase round controller, both resolved from that scope. It completes with Unit.Nothing once
 * Run returns. A session-close request interrupts the shared context with its reason and cancels
 * the linked token that both tasks watch. The scope is disposed only in OnDispose.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Session;
using BB.App.StandaloneTutorial.Composition;
using BB.App.StandaloneTutorial.Infrastructure;
using Core;
using Core.Utils;
using Ioc;
using JetBrains.Annotations;
using Monosyne;

namespace BB.App.StandaloneTutorial
{
    [UsedImplicitly]
    internal class StandaloneTutorialFirstPhaseController :
        ControllerWithResultBase<Unit>
    {
        private readonly IContainer _container;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly StandaloneTutorialContext _context;
        private readonly StandaloneTutorialEventAggregator _eventAggregator;
        private readonly ISessionEventAggregator _sessionEventAggregator;

        private IContainer _scope;
        /// <summary>
        /// Linked to StopToken, so either stopping the controller or a session close cancels the
        /// flow. It is created in OnStart and disposed in OnStop.
        /// </summary>
        private CancellationTokenSource _cts;

        public StandaloneTutorialFirstPhaseController(
            IContainer container,
            ICreateControllerCommand createControllerCommand,
            StandaloneTutorialContext context,
            StandaloneTutorialEventAggregator eventAggregator,
            ISessionEventAggregator sessionEventAggregator)
        {
            _container = container;
            _createControllerCommand = createControllerCommand;
            _context = context;
            _eventAggregator = eventAggregator;
            _sessionEventAggregator = sessionEventAggregator;
        }

        protected override void OnInitialize()
        {
            _scope = _container.OpenScope(nameof(StandaloneTutorialFirstPhaseRoundController),
                builder =>
                {
                    new StandaloneRoundModule().Load(builder);
                });
        }

        protected override async void OnStart()
        {
            _sessionEventAggregator.CloseSession.Subscribe(OnCloseSessionRequested);
            _cts = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            CancellationToken token = _cts.Token;

            // Complete is reached only after Run returns, so the phase's result follows both
            // tasks.
            await new Flow(token, nameof(StandaloneTutorialFirstPhaseController))
                    .WithTask(() => AddSoundsControllerAsync(token))
                    .WithTask(() => ProcessRoundAsync(token))
                .Run();

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _sessionEventAggregator.CloseSession.Unsubscribe(OnCloseSessionRequested);
            // Unsubscribing before Dispose stops OnCloseSessionRequested from calling Cancel on a
            // disposed source.
            _cts.Dispose();
        }

        protected override void OnDispose()
        {
            _scope.Dispose();
        }

        private void OnCloseSessionRequested(Reason reason)
        {
            // The reason is stored in the context before cancelling, so code reacting to
            // cancellation can read it.
            _context.Interrupt(reason);
            _cts.Cancel();
        }

        private async Task AddSoundsControllerAsync(CancellationToken token)
        {
            OperationResult<StandaloneRoundSoundsController>
                soundControllerResult = await _createControllerCommand.CreateControllerAsync<StandaloneRoundSoundsController>(canvas: Canvas, scope: _scope, token: token);

            // A cancelled creation has nothing to add.
            if (soundControllerResult.IsCancelled) return;
            // If the token was cancelled after creation succeeded, the controller is disposed here
            // because it will never be added as a child.
            if (token.IsCancellationRequested)
            {
                soundControllerResult.Result.Dispose();
                return;
            }

            AddController(soundControllerResult.Result);
        }

        /// <summary>
        /// The round controller is added as a child with the shared context as parameter and is
        /// resolved from _scope.
        /// </summary>
        private Task ProcessRoundAsync(CancellationToken token) => _createControllerCommand
                .CreateAndAddControllerAsync<StandaloneTutorialFirstPhaseRoundController, StandaloneTutorialContext, Unit>(this, _context, scope: _scope, token: token)
                .WithFastCancellationSafe(token);
    }
}
