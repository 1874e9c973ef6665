/*
 * Hosts one header child controller, chosen from the header state in the session's restaurant: the
 * regular type or the cook-off challenge type given as generic arguments. Each type goes into its
 * own placeholder from the provider. On initialize the header is created and added at once. While
 * started, each SwitchHeaderRequested event compares the remembered header type with the session's
 * current one. If they differ, the old header is disposed and the new one is loaded
 * asynchronously. A switch counter throws away any load that a later switch has overtaken.
 * Subclasses can override both creation methods.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using Core;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Headers
{
    internal class ChefHeadersController<TRegularController, TCookOffChallengeHeaderController> : ControllerBase
        where TRegularController : ControllerBase
        where TCookOffChallengeHeaderController : ControllerBase
    {
        private readonly ChefSession _session;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefMainPagePlaceholderProvider _placeholderProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        protected ControllerBase CurrentHeaderController;
        /// <summary>
        /// Holds Undefined while a load is pending, so a switch request fired during loading never
        /// matches the session state and starts creation again.
        /// </summary>
        private ChefHeaderType _currentHeaderType;
        /// <summary>
        /// Increases on every real switch; each pending load keeps its own number and compares it
        /// with this value to tell whether it has been superseded.
        /// </summary>
        private int _switchesCount;

        public ChefHeadersController(ChefSession session, ChefEventAggregator eventAggregator, IChefMainPagePlaceholderProvider placeholderProvider, ICreateControllerCommand createControllerCommand)
        {
            _session = session;
            _placeholderProvider = placeholderProvider;
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
        }

        protected ChefHeaderType HeaderType => _session.Restaurant.HeaderState;

        protected override void OnInitialize()
        {
            CreateAndAddHeaderController();
            // The type is recorded only after creation succeeds, because creation throws for an
            // unsupported state before this line.
            _currentHeaderType = HeaderType;
        }

        protected virtual void CreateAndAddHeaderController()
        {
            switch (HeaderType)
            {
                case ChefHeaderType.Regular:
                    CurrentHeaderController = CreateAndAddController<TRegularController>(_placeholderProvider.RegularHeaderPlaceholder);
                    break;
                case ChefHeaderType.CookOffChallenge:
                    CurrentHeaderController = CreateAndAddController<TCookOffChallengeHeaderController>(_placeholderProvider.CookOffChallengeHeaderPlaceholder);
                    break;
                default:
                    // Undefined and any other value end up here, including during initialization.
                    throw new InvalidOperationException($"Invalid header state{HeaderType}");
            }
        }

        protected override void OnStart()
        {
            // Switch requests are only handled between start and stop, because OnStop removes this
            // handler again.
            _eventAggregator.SwitchHeaderRequested.Fired += OnSwitchHeaderFiredAsync;
        }

        protected override void OnStop()
        {
            _eventAggregator.SwitchHeaderRequested.Fired -= OnSwitchHeaderFiredAsync;
        }

        protected override void OnDispose()
        {
        }

        private async Task OnSwitchHeaderFiredAsync()
        {
            if (_currentHeaderType == HeaderType)
            {
                return;
            }

            // The old header is disposed before the new one loads, so no header is shown until the
            // load finishes.
            RemoveIfNotNull(CurrentHeaderController, dispose: true);
            CurrentHeaderController = null;
            _currentHeaderType = ChefHeaderType.Undefined;
            // For example, the first switch takes number 1; if a second switch fires before the
            // await returns, the counter becomes 2, and the first load disposes its result and
            // exits.
            var switchNumber = ++_switchesCount;

            var result = await CreateHeaderControllerAsync();
            // A switch asked while this header loaded supersedes this one, so only the later
            // switch's header is attached.
            if (switchNumber != _switchesCount)
            {
                result.Result?.Dispose();
                return;
            }
            // If creation did not complete, nothing is attached and the type stays Undefined, so
            // the next request tries again.
            if (result.IsCompleted)
            {
                _currentHeaderType = HeaderType;

                CurrentHeaderController = result.Result;
                AddController(CurrentHeaderController);
            }
        }

        protected virtual Task<OperationResult<ControllerBase>> CreateHeaderControllerAsync()
        {
            switch (HeaderType)
            {
                case ChefHeaderType.Regular:
                    return CreateControllerAsync<TRegularController>(_placeholderProvider.RegularHeaderPlaceholder);
                case ChefHeaderType.CookOffChallenge:
                    return CreateControllerAsync<TCookOffChallengeHeaderController>(_placeholderProvider.CookOffChallengeHeaderPlaceholder);
                default:
                    throw new InvalidOperationException($"Invalid header state{HeaderType}");
            }
        }

        protected ControllerBase CreateAndAddController<TController>(ContainerNode canvas) where TController : ControllerBase
        {
            return _createControllerCommand.CreateAndAddController<TController>(this, canvas: canvas);
        }

        protected async Task<OperationResult<ControllerBase>> CreateControllerAsync<TController>(ContainerNode canvas) where TController : ControllerBase
        {
            // StopToken is passed so that stopping this controller can end a pending load.
            var result = await _createControllerCommand.CreateControllerAsync<TController>(canvas: canvas, cancellationToken: StopToken);
            // Rewraps the typed result as a ControllerBase result; an incomplete load becomes an
            // empty result, which the switch handler ignores.
            return result.IsCompleted
                ? new OperationResult<ControllerBase>(result.Result)
                : new OperationResult<ControllerBase>();
        }
    }
}
