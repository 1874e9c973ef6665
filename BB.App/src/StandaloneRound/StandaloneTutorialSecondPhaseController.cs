/*
 * Runs the second tutorial phase. Like the first phase, it opens a child scope with the round
 * module and, on start, runs a Flow that adds a sounds controller and the second-phase round
 * controller from that scope. Both tasks use StopToken directly; there is no session-close
 * subscription and no linked cancellation source. After the awaited Flow returns, it completes
 * with Unit.Nothing, and the scope is disposed in OnDispose.
 */
using System.Threading.Tasks;
using BB;
using BB.Commands;
using BB.Controllers;
using Core.Utils;
using Ioc;
using Monosyne;

namespace BB.App.StandaloneRound
{
    internal class StandaloneTutorialSecondPhaseController : ControllerWithResultBase<Unit>
    {
        private readonly IContainer _container;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly Infrastructure.StandaloneTutorialContext _context;
        
        /// <summary>
        /// Child scope opened in OnInitialize; both child controllers resolve from it until
        /// OnDispose.
        /// </summary>
        private IContainer _scope;

        public StandaloneTutorialSecondPhaseController(
            IContainer container,
            ICreateControllerCommand createControllerCommand,
            Infrastructure.StandaloneTutorialContext context)
        {
            _container = container;
            _createControllerCommand = createControllerCommand;
            _context = context;
        }

        protected override void OnInitialize()
        {
            // The scope name only labels the scope; the builder callback loads the same round
            // module as in the first phase.
            _scope = _container.OpenScope("StandaloneTutorialSecondPhaseController", builder =>
            {
                new Composition.StandaloneRoundModule().Load(builder);
            });
        }

        protected override async void OnStart()
        {
            await
                new Flow(StopToken, nameof(StandaloneTutorialSecondPhaseController))
                    .WithTask(AddSoundsControllerAsync)
                    .WithTask(ProcessRoundAsync)
                    .Run();

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            _scope.Dispose();
        }

        private async Task AddSoundsControllerAsync()
        {
            // Creation uses this controller's Canvas and StopToken.
            var result = await _createControllerCommand.CreateControllerAsync<StandaloneRoundSoundsController>(
                    null, null, Canvas, _scope, StopToken)
                .ConfigureAwait(true);
            if (result.IsCancelled)
            {
                return;
            }

            // If the controller was stopped while the sounds controller was being created, the new
            // controller is disposed rather than added.
            if (IsControllerDead)
            {
                result.Result.Dispose();
                return;
            }

            AddController(result.Result);
        }

        private Task ProcessRoundAsync()
        {
            // The creation task is returned without wrapping, so the Flow awaits it directly.
            return _createControllerCommand
                .CreateAndAddControllerAsync<StandaloneTutorialSecondPhaseRoundController,
                    Infrastructure.StandaloneTutorialContext, Unit>(this, _context, container: _scope,
                    cancellationToken: StopToken);
        }
    }
}
