/*
 * Drives the gradual display of lobby components. Once the first frame after start has rendered,
 * it asks each component in turn to create its controller and awaits each one before moving to the
 * next. Wrappers that announce themselves after their turn was handled are answered with a
 * synchronous add instead.
 */
using System;
using BB.EventBus;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Controllers;
using Core.Utils;

namespace BB.App.GradualLobbyUi
{
    public class GradualLobbyUiController : ControllerBase
    {
        private readonly IGradualLobbyUiSettings _settings;
        private readonly IGradualLobbyUiEventBus _eventBus;
        /// <summary>
        /// Used only as a set of orders whose async add has returned; the stored values are never
        /// read.
        /// </summary>
        private readonly ConcurrentDictionary<LobbyComponentsOrder, object> _processedComponents;

        private IDisposable[] _subscriptions;

        public GradualLobbyUiController(
            IGradualLobbyUiSettings settings,
            IGradualLobbyUiEventBus eventBus)
        {
            _settings = settings;
            _eventBus = eventBus;
            _processedComponents = new ConcurrentDictionary<LobbyComponentsOrder, object>();
        }

        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            if (_settings.Enabled)
            {
                // When disabled, every wrapper's own check fails as well, so all children are
                // added at initialization and this controller stays idle.
                NodeUtils.GetFramePulse(Canvas).AddOnce(OnFirstFrameRendered);
            }
        }

        protected override void OnStop()
        {
            _subscriptions?.DisposeAll();
        }

        protected override void OnDispose()
        {
        }

        private async void OnFirstFrameRendered()
        {
            if (IsControllerAlive)
            {
                _subscriptions = new IDisposable[]
                {
                    _eventBus.SubscribeCallback<LobbyComponentCreatedEvent>(OnComponentAdded),
                };

                // Enum.GetValues yields orders by ascending underlying value, which sets the
                // display order; orders with no wrapper simply get no reply.
                foreach (LobbyComponentsOrder componentOrder in Enum.GetValues(typeof(LobbyComponentsOrder)))
                {
                    if (IsControllerDead) return;

                    await _eventBus.RaiseAsync(new AddLobbyComponentAsyncEvent(componentOrder), StopToken);
                    // Marked only once the awaited add returns; from then on a late announcement
                    // for this order triggers a sync add.
                    _processedComponents.TryAdd(componentOrder, new object());
                }
            }
        }

        private void OnComponentAdded(LobbyComponentCreatedEvent componentCreatedEvent)
        {
            if (_processedComponents.ContainsKey(componentCreatedEvent.ComponentOrder))
            {
                _eventBus.Raise(new AddLobbyComponentEvent(componentCreatedEvent.ComponentOrder));
            }
        }
    }
}
