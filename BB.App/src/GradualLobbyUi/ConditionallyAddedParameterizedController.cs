/*
 * Same deferred wrapper as ConditionallyAddedController, but it stores a TParameters value and
 * passes it to TController on both the immediate and the asynchronous creation path.
 */
using Core;
using Core.Threading;
using BB.Commands;
using BB.Controllers;
using BB.Utils;

namespace BB.App.GradualLobbyUi
{
    public class ConditionallyAddedParameterizedController<TController, TParameters> : ConditionallyAddedControllerBase
        where TController : ControllerBase
    {
        /// <summary>
        /// Held for the wrapper's lifetime and given unchanged to each creation.
        /// </summary>
        private readonly TParameters _parameters;
        private readonly IThreadEnvironment _threadEnvironment;
        private readonly ICreateControllerCommand _createControllerCommand;

        public ConditionallyAddedParameterizedController(
            LobbyComponentsOrder componentsOrder, 
            TParameters parameters,
            IGradualLobbyUiSettings settings,
            IGradualLobbyUiEventBus eventBus, 
            IThreadEnvironment threadEnvironment,
            ICreateControllerCommand createControllerCommand)
            : base(componentsOrder, settings, eventBus)
        {
            _parameters = parameters;
            _threadEnvironment = threadEnvironment;
            _createControllerCommand = createControllerCommand;
        }

        protected override void AddController()
        {
            _createControllerCommand.CreateAndAddController<TController, TParameters>(this, _parameters, null, null, Canvas, null);
        }

        protected override async System.Threading.Tasks.Task AddControllerAsync()
        {
            var result =
                await _threadEnvironment.MarshalAndAwaitAsync(
                    () => _createControllerCommand.CreateControllerAsync<TController, TParameters>(_parameters, null, ViewContext, Canvas, null, StopToken),
                    StopToken);

            // Skips attaching when the wrapper stopped during the awaited creation or the creation
            // was cancelled; a completed result is disposed so the created controller is not left
            // without a parent.
            if (StopToken.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();
                return;
            }

            // Uses the one-argument AddController overload to attach the created child, which is
            // distinct from the parameterless override.
            AddController(result.Result);
        }
    }
}
