/*
 * Base controller for one meta event's lobby icon. On start it asynchronously creates a TView
 * through the view factory and adds it to the canvas. It then hooks the view's click, a countdown
 * driven by the game's frame pulse, and the shared data provider found by this event's identifier,
 * and renders the constructor model's badges. Subclasses decide what the badges mean in UpdateIcon
 * and react in OnClicked, using the protected helpers to drive the view. Models later pushed into
 * the provider arrive in OnWidgetDataUpdated and are rendered again, and OnStop undoes the wiring
 * only when the view was created.
 */
using System;
using System.Collections.Generic;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views;
using BB.Assets;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Utils;
using BB.Utils;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal abstract class MetaEventsLobbyIconControllerBase<TView> : ControllerBase
        where TView : class, IMetaEventWidgetView
    {
        /// <summary>
        /// Red-dot counts above this are shown capped, as "999+".
        /// </summary>
        private const int MaxVisibleValue = 999;
        
        /// <summary>
        /// Built once from the constructor model; the same key is used to get the provider on start
        /// and to remove it on stop.
        /// </summary>
        private readonly MetaEventsLobbyWidgetIdentifier _identifier;
        private readonly IMetaEventWidgetViewFactory _userInterfaceViewFactory;
        private readonly IMetaEventsLobbyWidgetDataProvidersHolder _metaEventsWidgetDataProvidersHolder;
        private IMetaEventsLobbyWidgetDataProvider _dataProvider;
        /// <summary>
        /// The provider and the countdown are assigned only in OnStart after the view exists, so
        /// they are null until then.
        /// </summary>
        private Countdown _countdown;
        
        protected readonly FeaturedMetaEventModel FeaturedMetaEventModel;
        protected TView MetaEventWidgetView;
        
        protected MetaEventsLobbyIconControllerBase(
            FeaturedMetaEventModel featuredMetaEventModel,
            IMetaEventsLobbyWidgetDataProvidersHolder metaEventsWidgetDataProvidersHolder,
            IMetaEventWidgetViewFactory userInterfaceViewFactory)
        {
            FeaturedMetaEventModel = featuredMetaEventModel;
            _metaEventsWidgetDataProvidersHolder = metaEventsWidgetDataProvidersHolder;
            _userInterfaceViewFactory = userInterfaceViewFactory;
            
            _identifier = new MetaEventsLobbyWidgetIdentifier(FeaturedMetaEventModel);
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var result = await _userInterfaceViewFactory.CreateMetaEventWidgetViewAsync<TView>(
                FeaturedMetaEventModel,
                StopToken);

            // If stopping cancelled the wait or the controller died meanwhile, the created view is
            // disposed and nothing is wired; MetaEventWidgetView stays null, so OnStop skips its
            // cleanup.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            MetaEventWidgetView = result.Result;
            
            Canvas.AddChild(MetaEventWidgetView);

            MetaEventWidgetView.Clicked += OnClicked;

            _countdown = new Countdown(Canvas.Game.FramePulse);
            _countdown.Started += OnCountdownStarted;
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
            
            // Get creates a provider when none exists for this identifier; the lobby widget
            // controller pushes updated models into the same instance.
            _dataProvider = _metaEventsWidgetDataProvidersHolder.Get(_identifier);
            _dataProvider.Updated += OnWidgetDataUpdated;
            UpdateIcon(FeaturedMetaEventModel.Badges);
        }
        
        protected override void OnStop()
        {
            // The view is assigned only after a successful creation, so a controller stopped
            // before that point has nothing to unhook here.
            if (MetaEventWidgetView != null)
            {
                _countdown.Started -= OnCountdownStarted;
                _countdown.Updated -= OnCountdownUpdated;
                _countdown.Stopped -= OnCountdownStopped;

                MetaEventWidgetView.Clicked -= OnClicked;

                _dataProvider.Updated -= OnWidgetDataUpdated;
                // Dropping the provider from the holder means a later Get with this identifier
                // returns a new instance.
                _metaEventsWidgetDataProvidersHolder.Remove(_identifier);
                
                Canvas.RemoveChild(MetaEventWidgetView);
                MetaEventWidgetView.Dispose();

                _countdown.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnCountdownStarted(TimeSpan _)
        {
            MetaEventWidgetView.ShowCountdown();
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            var value = TimeFormatter.ToCountdown(timeSpan, false);
            MetaEventWidgetView.SetCountdownValue(value);
        }

        private void OnCountdownStopped(TimeSpan _)
        {
            MetaEventWidgetView.ExpireCountdown();
        }

        protected virtual void OnWidgetDataUpdated(FeaturedMetaEventModel model)
        {
            UpdateIcon(model.Badges);
        }
        
        protected abstract void OnClicked();
        protected abstract void UpdateIcon(IReadOnlyCollection<Badge> badges);

        /// <summary>
        /// Any running countdown is stopped first, and a new one starts only for an end time after
        /// DateTime.UtcNow, so endTime is compared as UTC; an end time already past leaves the
        /// countdown stopped.
        /// </summary>
        protected void StartCountdown(DateTime endTime)
        {
            _countdown.Stop();
            if (endTime > DateTime.UtcNow)
            {
                _countdown.Start(endTime);
            }
        }

        protected void ExpireCountdown()
        {
            MetaEventWidgetView.ExpireCountdown();
        }

        protected void SetRedDotNotification(int itemsCount)
        {
            // Example: 1000 gives "999+" and 999 gives "999"; the dot is shown even for 0.
            var itemsCountText = itemsCount > MaxVisibleValue
                ? $"{MaxVisibleValue}+"
                : itemsCount.ToString();
            MetaEventWidgetView.SetRedDotNotificationValue(itemsCountText);
            MetaEventWidgetView.ShowRedDotNotification();
        }

        protected void SetAvailableItem(int availableItem)
        {
            MetaEventWidgetView.SetAvailableItem(availableItem);
        }

        protected void ResetBadges()
        {
            // Hides the countdown display only; Stop is not called on the countdown.
            MetaEventWidgetView.HideRedDotNotification();
            MetaEventWidgetView.HideCountdown();
        }
    }
}
