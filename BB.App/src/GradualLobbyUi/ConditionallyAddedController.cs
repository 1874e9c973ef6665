/*
 * Wraps a TController so its creation can be deferred by the gradual lobby flow. The base class
 * decides when the child is added, and this class only creates it, either immediately on the
 * wrapper's Canvas or asynchronously through the injected thread environment.
 */
using Core;
using Core.Threading;
using BB.Commands;
using BB.Controllers;
using BB.Utils;

namespace BB.App.GradualLobbyUi
{
    public class ConditionallyAddedController<TController> : ConditionallyAddedControllerBase
        where TController : ControllerBase
    {
        private readonly IThreadEnvironment _threadEnvironment;
        private readonly ICreateControllerCommand _createControllerCommand;

        public ConditionallyAddedController(
            LobbyComponentsOrder componentOrder,
            IGradualLobbyUiSettings settings,
            IGradualLobbyUiEventBus eventBus, 
            IThreadEnvironment threadEnvironment,
            ICreateControllerCommand createControllerCommand) 
            : base(componentOrder, settings, eventBus)
        {
            _threadEnvironment = threadEnvironment;
            _createControllerCommand = createControllerCommand;
        }

        protected override void AddController()
        {
            _createControllerCommand.CreateAndAddController<TController>(this, null, null, Canvas, null);
        }

        protected override async System.Threading.Tasks.Task AddControllerAsync()
        {
            var result =
                await _threadEnvironment.MarshalAndAwaitAsync(
                    () => _createControllerCommand.CreateControllerAsync<TController>(null, ViewContext, Canvas, null, StopToken),
                    StopToken);

            // The await can finish after the wrapper has stopped, so a controller created by then
            // is disposed instead of being attached to a stopped parent.
            if (StopToken.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();
                return;
            }

            // The one-argument AddController overload, not the parameterless override, attaches
            // the created child.
            AddController(result.Result);
        }
    }
}
