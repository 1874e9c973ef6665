/*
 * Runs the lobby widget for one chef feature. On start it loads the widget view through the view
 * factory, places it on the canvas and fills it from FeaturedModel. It may then play the mission
 * progress animation, and only after that hooks the view's Clicked, CountdownStopped and
 * IconUnlocked events and the dock aggregator's FeatureIsClosed stream. Stopping detaches those
 * handlers and removes the view. Later data updates refresh the same view, clicks go to the first
 * custom handler that accepts the model or else bubble an OpenChefEvent, and chest-ready analytics
 * are sent while the bonus is available.
 */
using BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views;
using BB.Assets;
using BB.Features.Chef.External.FeaturedDocks;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup;
using BB.Features.Events;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef
{
    internal class ChefLobbyWidgetController
        : MetaFeatureLobbyWidgetControllerBase<ChefFeaturedModel>
    {
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefDockIconInfoProvider _infoProvider;
        private readonly IChefLobbyWidgetViewFactory _lobbyWidgetViewFactory;
        /// <summary>
        /// Checked in array order on each click; the first whose CanHandle accepts the model wins,
        /// so the array order sets priority.
        /// </summary>
        private readonly IFeaturedDockCustomClickHandler[] _customClickHandlers;

        /// <summary>
        /// Null until the asynchronous load in OnControllerStarting finishes; OnWidgetDataUpdated
        /// and OnControllerStopping check it for null because either can run before that load ends.
        /// </summary>
        private IChefLobbyWidgetView _widgetView;


        public ChefLobbyWidgetController(ChefFeaturedModel featuredModel,
            IMetaFeatureLobbyWidgetContextProvider metaFeatureLobbyWidgetContextProvider,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            IChefAnalytics chefAnalytics,
            IChefDockIconInfoProvider infoProvider,
            IChefLobbyWidgetViewFactory lobbyWidgetViewFactory,
            IFeaturedDockCustomClickHandler[] customClickHandlers) 
            : base(featuredModel, metaFeatureLobbyWidgetContextProvider)
        {
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _chefAnalytics = chefAnalytics;
            _infoProvider = infoProvider;
            _lobbyWidgetViewFactory = lobbyWidgetViewFactory;
            _customClickHandlers = customClickHandlers;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnControllerStarting()
        {
            // The controller may be stopped while the view loads. StopToken cancels the load, and
            // IsControllerDead covers a stop that lands after the result is ready; in that case a
            // completed view is disposed so it is not left alive without a parent.
            var creationResult = await _lobbyWidgetViewFactory.CreateAsync(FeaturedModel.Id, StopToken);
            if (creationResult.IsCancelled || IsControllerDead)
            {
                creationResult.DisposeIfCompleted();

                return;
            }

            _widgetView = creationResult.Result;
            Canvas.AddChild(_widgetView);

            // Each await can outlast the controller, so liveness is checked again after it. Event
            // handlers are attached only after the view is filled, which keeps clicks and
            // countdown events away from a half-built widget.
            await _widgetView.UpdateAsync(FeaturedModel);

            if (IsControllerDead)
            {
                return;
            }
            await ShowMissionProgressAsync();

            if (IsControllerDead)
            {
                return;
            }
            _widgetView.Clicked += OnWidgetClicked;
            _widgetView.CountdownStopped += OnCountdownStopped;
            _widgetView.IconUnlocked += OnIconUnlocked;

            _featuredDockEventAggregator.FeatureIsClosed.Subscribe(OnFeatureClosed);
        }

        protected override void OnControllerStopping()
        {
            if (_widgetView != null)
            {
                _widgetView.Clicked -= OnWidgetClicked;
                _widgetView.CountdownStopped -= OnCountdownStopped;
                _widgetView.IconUnlocked -= OnIconUnlocked;

                Canvas.RemoveChild(_widgetView);
            }

            _featuredDockEventAggregator.FeatureIsClosed.Unsubscribe(OnFeatureClosed);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// After the base call the view is refreshed from FeaturedModel, not from the model
        /// argument.
        /// </summary>
        protected override async void OnWidgetDataUpdated(FeaturedMetaFeatureModel model)
        {
            base.OnWidgetDataUpdated(model);
            if (_widgetView == null)
            {
                return;
            }
            await _widgetView.UpdateAsync(FeaturedModel);
        }

        private async Task ShowMissionProgressAsync()
        {
            // The shared provider flag is cleared before the animation is awaited, so the progress
            // is shown once until the flag is set again, even if another start reads it in the
            // meantime.
            if (_infoProvider.ShouldShowMissionProgression && FeaturedModel.IsChefMissionInProgress)
            {
                _infoProvider.ShouldShowMissionProgression = false;
                await _widgetView.ShowMissionProgressAsync(FeaturedModel.ChefMissionStatus.Mission);
            }
        }

        private void OnFeatureClosed(ItemType type)
        {
            SendAnalytic();
        }

        private void OnCountdownStopped()
        {
            // The chest is shown only when no pantry pass tooltip is current, but the bonus is
            // marked available either way, so SendAnalytic below reports it.
            if (FeaturedModel.TooltipsPantryPass.CurrentTooltipPantryPassId == null)
            {
                _widgetView.ShowChest();
            }

            FeaturedModel.Bonus.Available = true;
            SendAnalytic();
        }

        private async void OnWidgetClicked()
        {
            var customClickHandler = _customClickHandlers.FirstOrDefault(h => h.CanHandle(FeaturedModel.Legacy));
            if (customClickHandler is not null)
            {
                await customClickHandler.HandleAsync(ViewContext, StopToken);
            }
            else
            {
                DispatchBubblingEvent(
                    new OpenChefEvent(
                        new ChefLinkAction(
                            chefLink: ChefLink.MainView,
                            chefId: FeaturedModel.Id),
                        openSource: ChefOpenSource.Lobby));
            }
        }

        private void OnIconUnlocked()
        {
            _featuredDockEventAggregator.FeatureIconUnlocked.Raise(FeaturedModel.Legacy.Type);
        }

        private void SendAnalytic()
        {
            // Reports only a bonus that exists and is available; it is called both when a dock
            // feature closes and when the countdown stops.
            if (FeaturedModel?.Bonus != null && FeaturedModel.Bonus.Available)
            {
                _chefAnalytics.SendFeaturedDockChestReadyToBeCollected(FeaturedModel.Id, FeaturedModel.Bonus.TierId);
            }
        }
    }
}
