/*
 * Turns duel gameplay signals into named tutorial steps for the tutorial event handlers. On start
 * it subscribes to user card updates, the user's powerup bar and three duel bus events. It then
 * creates the themed tutorial view, adds it to the canvas, subscribes the injected handlers and
 * raises "TutorialStarted". Each callback only raises a PvpTutorialEvent on the same bus, and
 * OnStop undoes every subscription and removes the view.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Factories;
using BB.Features.Pvp.Duel.Modules.BallPanel.Events;
using BB.Features.Pvp.Duel.Modules.Powerups;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Tutorial.Events;
using BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using BB.MonosyneExt;
using BB.Utils;
using Core;


namespace BB.Features.Pvp.Duel.Modules.Tutorial.Controllers
{
    internal class PvpTutorialController : ControllerBase
    {
        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpPowerupsInfoProvider _powerupsInfoProvider;
        private readonly IPvpTutorialEventHandler[] _eventHandlers;
        private readonly IPvpTutorialInfoProvider _infoProvider;
        private readonly IPvpDuelViewsFactory _viewsFactory;
        private readonly IPvpDataContext _dataContext;
        private readonly IPvpDuelEventBus _eventBus;
        /// <summary>
        /// Null until view creation in OnStart succeeds on a live controller; OnStop relies on this
        /// to decide whether there is content to remove.
        /// </summary>
        private IPvpTutorialView _tutorialView;
        /// <summary>
        /// Holds the bus subscriptions so OnStop can dispose them together; the aggregator and bar
        /// subscriptions are separate and are undone one by one.
        /// </summary>
        private IDisposable[] _subscriptions;

        public PvpTutorialController(PvpEventAggregator eventAggregator, IPvpPowerupsInfoProvider powerupsInfoProvider,
            IPvpTutorialEventHandler[] eventHandlers, IPvpTutorialInfoProvider infoProvider, 
            IPvpDuelViewsFactory viewsFactory, IPvpDuelEventBus eventBus, IPvpDataContext dataContext)
        {
            _eventAggregator = eventAggregator;
            _powerupsInfoProvider = powerupsInfoProvider;
            _eventHandlers = eventHandlers;
            _dataContext = dataContext;
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _eventBus = eventBus;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The aggregator and the C# event are not disposable subscriptions, so OnStop must
            // unsubscribe these two handlers by hand.
            _eventAggregator.Duel.UserCardUpdated.Subscribe(OnUserCardUpdatedAsync);
            _powerupsInfoProvider.Powerups.User.Bar.RoundValueUpdated += OnBarOnRoundValueUpdated;
            
            // These callbacks are live before the awaited view creation below, so any tutorial
            // event they raise in that window goes out before the handlers are subscribed at the
            // end of this method.
            _subscriptions = new IDisposable[]
            {
                _eventBus.SubscribeCallback<PvpUserPowerupAppliedEvent>(OnUserPowerupApplied),
                _eventBus.SubscribeCallback<PvpBallPushedEvent>(OnBallPushed),
                _eventBus.SubscribeCallback<PvpUserPowerupActivatedEvent>(OnPowerupActivated)
            };
            
            // The view is built for the current event's theme and tied to StopToken. If creation
            // is cancelled, an error is bubbled and the method returns with no view and no handler
            // subscriptions.
            var tutorialViewResult = await _viewsFactory.CreateTutorialViewAsync(_dataContext.Event.ThemeName, StopToken);
            if (tutorialViewResult.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113020, "Failed to create tutorial view"));
                return;
            }
            
            // The controller can be stopped during the await. OnStop would then have seen a null
            // _tutorialView, so the new view is disposed here instead of being assigned.
            if (IsControllerDead)
            {
                tutorialViewResult.Result.Dispose();
                return;
            }

            _tutorialView = tutorialViewResult.Result;
            // The view is attached only after the controller is known to be alive, so OnStop's
            // null check matches whether it is on the canvas.
            Canvas.AddChildAsLast(_tutorialView);

            // Handlers are subscribed only once the view exists, because they render through it.
            _eventHandlers.ForEach(e => _eventBus.Subscribe<PvpTutorialEvent>(e));
            // Raised after the handler subscriptions so the handlers receive the start step.
            _eventBus.RaiseAndForget(new PvpTutorialEvent("TutorialStarted"));
        }

        protected override void OnStop()
        {
            _eventAggregator.Duel.UserCardUpdated.Unsubscribe(OnUserCardUpdatedAsync);
            _powerupsInfoProvider.Powerups.User.Bar.RoundValueUpdated -= OnBarOnRoundValueUpdated;
            
            _eventHandlers.ForEach(e => _eventBus.Unsubscribe<PvpTutorialEvent>(e));
            _subscriptions.DisposeAll();
            
            // The view's content is detached from the canvas before the view is disposed on the
            // next line.
            if (_tutorialView != null)
            {
                Canvas.RemoveChild(_tutorialView.Content);
            }
            _tutorialView.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
            
        }
        
        /// <summary>
        /// Both arguments are ignored. Every round value change asks the info provider, and only a
        /// true result raises "HighlightPowerups".
        /// </summary>
        private void OnBarOnRoundValueUpdated(int roundValue, float a)
        {
            if (_infoProvider.Tutorial.TryShowPowerupsBarExplanation())
            {
                _eventBus.RaiseAndForget(new PvpTutorialEvent("HighlightPowerups"));
            }
        }

        private void OnUserPowerupApplied(PvpUserPowerupAppliedEvent e)
        {
            // Any applied user powerup completes the usage step, whatever its type.
            _eventBus.RaiseAndForget(new PvpTutorialEvent("CompletePowerupUsage"));
        }

        private void OnPowerupActivated(PvpUserPowerupActivatedEvent e)
        {
            // "WaitForPowerupUse" is raised only when the tutorial model accepts the activated
            // powerup's type, so other activations produce no step.
            if (_infoProvider.Tutorial.TrySetPowerupForUsage(e.Powerup.Type))
            {
                _eventBus.RaiseAndForget(new PvpTutorialEvent("WaitForPowerupUse"));
            }
        }

        /// <summary>
        /// All of the work is synchronous, so an already completed task is returned to fit the
        /// aggregator's asynchronous callback shape.
        /// </summary>
        private System.Threading.Tasks.Task OnUserCardUpdatedAsync(PvpUpdatedCardModel updatedCard)
        {
            var updatedCollections = updatedCard.UpdatedSquaresCollections;
            // A square with no modifier yields null and fails the comparison. For example, one
            // Mole square anywhere in any updated collection raises "WaitForDaub" once.
            if (updatedCollections.Any(c => c.Squares.Any(s => s.Modifier?.Type == PvpSquareModifier.Mole)))
            {
                _eventBus.RaiseAndForget(new PvpTutorialEvent("WaitForDaub"));
            }
            
            // Raised on every card update, after the optional Mole step.
            _eventBus.RaiseAndForget(new PvpTutorialEvent("CheckBingoPattern"));
            
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void OnBallPushed(PvpBallPushedEvent e)
        {
            // Every pushed ball requests the daub step; the handler for that name decides whether
            // a square can actually be daubed.
            _eventBus.RaiseAndForget(new PvpTutorialEvent("WaitForDaub"));
        }

    }
}
