/*
 * Runs the second tutorial phase inside its own child container scope. Initialization opens that
 * scope and loads the standalone round module into it. Start then creates the sounds controller
 * and the round controller, both resolved through that scope. When the flow's run returns, the
 * controller completes with Unit. The scope lives until dispose, so children built from it can use
 * its services for as long as this controller exists.
 */
using System;
using System.Threading.Tasks;
using BB.App.StandaloneTutorial.Composition;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.Commands;
using BB.Controllers;
using Core.Utils;
using Ioc;
using Monosyne;

namespace BB.App.StandaloneTutorial
{
    internal class StandaloneTutorialSecondPhaseController : ControllerWithResultBase<Unit>
    {
        private readonly IContainer _container;
        private IContainer _scope;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly StandaloneTutorialContext _context;

        public StandaloneTutorialSecondPhaseController(
            IContainer container,
            ICreateControllerCommand createControllerCommand, 
            StandaloneTutorialContext context)
        {
            _container = container;
            _createControllerCommand = createControllerCommand;
            _context = context;
        }

        protected override void OnInitialize()
        {
            // The scope is named after the runtime type. It must exist before OnStart, because
            // both child-creation steps pass it along.
            _scope = _container.OpenScope(GetType().Name,
                builder =>
                {
                    new StandaloneRoundModule().Load(builder);
                });
        }

        protected override async void OnStart()
        {
            await new Flow(StopToken, nameof(StandaloneTutorialSecondPhaseController))
                .WithTask(AddSoundsControllerAsync)
                .WithTask(ProcessRoundAsync)
                .Run();
            
            // Completion waits for both flow steps, including the round controller's own result.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            // The scope is released only on dispose, not on stop, because the children created
            // from it may still be disposed after this controller stops.
            _scope.Dispose();
        }

        private async Task AddSoundsControllerAsync()
        {
            var result = await _createControllerCommand.CreateControllerAsync<StandaloneRoundSoundsController>(
                parent: Canvas, scope: _scope, stopToken: StopToken);
            if (result.IsCancelled) return;
            // If this controller died while the sounds controller was being created, the new child
            // is disposed instead of added, because no live parent would own it.
            if (IsControllerDead) result.Result.Dispose();
            else AddController(result.Result);
        }

        private Task ProcessRoundAsync() => _createControllerCommand
            .CreateAndAddControllerAsync<StandaloneTutorialSecondPhaseRoundController,
                StandaloneTutorialContext, Unit>(this, _context, parent: null,
                scope: _scope, stopToken: StopToken);
    }
}
