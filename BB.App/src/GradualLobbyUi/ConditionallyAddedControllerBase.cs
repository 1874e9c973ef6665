/*
 * Base for wrappers that either add their child controller at once or wait for the gradual lobby
 * flow to ask for it. When gradual display is off globally or for this component, the child is
 * added during initialization. Otherwise the wrapper reports fast initialization, subscribes to
 * both add events on start and announces itself with LobbyComponentCreatedEvent. The coordinating
 * controller then sends an async add on the component's turn, or a sync add if that turn already
 * passed.
 */
using System;
using System.Threading.Tasks;
using BB.EventBus;
using BB.Controllers;
using BB.MonosyneExt;

namespace BB.App.GradualLobbyUi
{
    public abstract class ConditionallyAddedControllerBase : ControllerBase
    {
        private readonly bool _postCreateEnabled;
        private readonly LobbyComponentsOrder _componentOrder;
        private readonly IGradualLobbyUiEventBus _eventBus;

        private IDisposable[] _subscriptions;


        protected ConditionallyAddedControllerBase(
            LobbyComponentsOrder componentOrder,
            IGradualLobbyUiSettings settings,
            IGradualLobbyUiEventBus eventBus)
        {
            _componentOrder = componentOrder;
            _eventBus = eventBus;
            // Example: settings enabled but the FriendsPanel entry false gives false, so that
            // panel is added immediately in OnInitialize.
            _postCreateEnabled = settings.Enabled && settings.IsEnabledFor(_componentOrder);
        }

        public override bool HasFastInitialization => _postCreateEnabled;

        protected override void OnInitialize()
        {
            if (!_postCreateEnabled)
            {
                AddController();
            }
        }

        protected override void OnStart()
        {
            if (_postCreateEnabled)
            {
                _subscriptions = new IDisposable[]
                {
                    _eventBus.SubscribeAsyncCallback<AddLobbyComponentAsyncEvent>(TryAddControllerAsync),
                    _eventBus.SubscribeCallback<AddLobbyComponentEvent>(TryAddController)
                };
                // Raised only after subscribing, so a sync add sent back in answer finds a
                // handler.
                _eventBus.Raise(new LobbyComponentCreatedEvent(_componentOrder));
            }
        }

        protected override void OnStop()
        {
            _subscriptions?.DisposeAll();
        }

        protected override void OnDispose()
        {
        }

        private Task TryAddControllerAsync(AddLobbyComponentAsyncEvent addLobbyComponentAsyncEvent)
        {
            // Every wrapper receives every add event on the shared bus, and only the one with the
            // matching order goes on to create its child.
            if (addLobbyComponentAsyncEvent.ComponentOrder != _componentOrder)
            {
                return Task.CompletedTask;
            }
            return AddControllerAsync();
        }

        private void TryAddController(AddLobbyComponentEvent addLobbyComponentEvent)
        {
            if (addLobbyComponentEvent.ComponentOrder == _componentOrder)
            {
                AddController();
            }
        }
        
        protected abstract void AddController();
        protected abstract Task AddControllerAsync();
    }
}
