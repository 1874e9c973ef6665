/*
 * Runs the first tutorial phase as a parent controller. OnInitialize opens a child IoC scope with
 * the standalone round module loaded. OnStart subscribes to session-close requests, makes a
 * cancellation source linked to StopToken, and runs a Flow whose two tasks add a sounds controller
 * and the round controller, both built from that scope and both watching the linked token. When
 * the awaited Flow returns, the controller completes with Unit.Nothing. A close request records
 * its reason on the shared tutorial context and cancels the linked token. The scope is disposed in
 * OnDispose, after OnStop has already unsubscribed and disposed the source.
 */
using System.Threading;
using System.Threading.Tasks;
using BB;
using BB.Commands;
using BB.Controllers;
using BB.Features.Session;
using Core.Utils;
using Ioc;
using Monosyne;

namespace BB.App.StandaloneRound
{
    internal class StandaloneTutorialFirstPhaseController : ControllerWithResultBase<Unit>
    {
        private readonly IContainer _container;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly Infrastructure.StandaloneTutorialContext _context;
        private readonly Infrastructure.StandaloneTutorialEventAggregator _eventAggregator;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        
        /// <summary>
        /// Child scope created in OnInitialize and handed to both child controllers, so they
        /// resolve their dependencies from the round module; it lives until OnDispose.
        /// </summary>
        private IContainer _scope;
        /// <summary>
        /// Linked to StopToken, so either stopping this controller or a session-close request
        /// cancels the child tasks.
        /// </summary>
        private CancellationTokenSource _cts;

        public StandaloneTutorialFirstPhaseController(
            IContainer container,
            ICreateControllerCommand createControllerCommand,
            Infrastructure.StandaloneTutorialContext context,
            Infrastructure.StandaloneTutorialEventAggregator eventAggregator,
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
            // The scope name only labels the scope; the builder callback loads the round module
            // into it.
            _scope = _container.OpenScope("StandaloneTutorialFirstPhaseRoundController", builder =>
            {
                new Composition.StandaloneRoundModule().Load(builder);
            });
        }

        protected override async void OnStart()
        {
            // The subscription is made before the tasks start, so a close request that arrives
            // while the children are still being created already cancels them.
            _sessionEventAggregator.CloseSession.Subscribe(OnCloseSessionRequested);
            _cts = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            var token = _cts.Token;

            // The Flow is named after this class, and each task lambda captures the same linked
            // token.
            await
                new Flow(token, nameof(StandaloneTutorialFirstPhaseController))
                    .WithTask(() => AddSoundsControllerAsync(token))
                    .WithTask(() => ProcessRoundAsync(token))
                    .Run();

            // Reached only once the awaited Flow run has returned.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _sessionEventAggregator.CloseSession.Unsubscribe(OnCloseSessionRequested);
            _cts.Dispose();
        }

        protected override void OnDispose()
        {
            _scope.Dispose();
        }
        
        private void OnCloseSessionRequested(Reason reason)
        {
            // The context is given the reason before the token is cancelled, so the reason is
            // already stored when the child tasks see the cancellation.
            _context.Interrupt(reason);
            _cts.Cancel();
        }

        private async Task AddSoundsControllerAsync(CancellationToken token)
        {
            var result = await _createControllerCommand.CreateControllerAsync<StandaloneRoundSoundsController>(
                    null, null, Canvas, _scope, token)
                .ConfigureAwait(true);
            // A cancelled creation yields no controller, so there is nothing to add or dispose.
            if (result.IsCancelled)
            {
                return;
            }

            // The controller was created, but the token was cancelled before it could be attached.
            // It is disposed here so it does not outlive a phase that is shutting down.
            if (token.IsCancellationRequested)
            {
                result.Result.Dispose();
                return;
            }

            AddController(result.Result);
        }

        private Task ProcessRoundAsync(CancellationToken token)
        {
            // The round controller gets this controller as its parent, the shared context as its
            // parameter and the child scope as its container.
            var createTask = _createControllerCommand
                .CreateAndAddControllerAsync<StandaloneTutorialFirstPhaseRoundController,
                    Infrastructure.StandaloneTutorialContext, Unit>(this, _context, container: _scope,
                    cancellationToken: token);
            // The creation task is passed through WithFastCancellationSafe with the same token
            // before the Flow receives it.
            return createTask.WithFastCancellationSafe(token);
        }
    }
}
