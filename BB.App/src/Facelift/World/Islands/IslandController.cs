/*
 * Loads one island's asset bundles and view asynchronously, then turns clicks on its cities,
 * milestone and bridge into bubbling events or a tooltip. It also drives the island's parallax
 * from scroll offsets. Start awaits the download and then the view creation, and returns early if
 * the stop token is cancelled between the steps. Click handlers and scroll subscriptions are
 * attached only once the view exists, and stop tolerates a view that was never created. The
 * _isScrollOffsetMutable flag blocks parallax updates from the time a scroll starts finishing
 * until it has finished.
 */
using BB.App.Facelift.World.Islands.Views;
using BB.App.Map.Events;
using BB.Assets;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Islands.Models;
using BB.Utils;
using Monosyne;
using Monosyne.Components;

namespace BB.App.Facelift.World.Islands
{
    internal class IslandController : ControllerBase
    {
        private readonly IslandModel _model;
        private readonly IIslandAssetBundleDownloader _downloader;
        private readonly IIslandsViewFactory _viewFactory;
        private readonly IIslandFacade _facade;
        private readonly WorldEventAggregator _eventAggregator;

        private IIslandView _view;
        /// <summary>
        /// Set to true at the end of OnStart. Set to false in OnScrollFinishing and back to true in
        /// OnScrollFinished.
        /// </summary>
        private bool _isScrollOffsetMutable;

        public IslandController(IslandModel model, IIslandAssetBundleDownloader downloader, IIslandsViewFactory viewFactory, IIslandFacade facade, WorldEventAggregator eventAggregator)
        {
            _model = model;
            _downloader = downloader;
            _viewFactory = viewFactory;
            _facade = facade;
            _eventAggregator = eventAggregator;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The token is captured once so that the checks after both awaits use the same
            // cancellation state.
            var token = StopToken;

            await _downloader.DownloadAsync(_model, token);

            if (token.IsCancellationRequested)
            {
                return;
            }
            
            var operation = await _viewFactory.CreateIslandAsync(_model, token);
            
            // If creation was cancelled or the controller stopped meanwhile, a view that did get
            // created is released instead of being kept.
            if (operation.IsCancelled || token.IsCancellationRequested)
            {
                operation.DisposeIfCompleted();
                return;
            }

            _view = operation.Result;
            _view.Milestone.Clicked += OnMilestoneClicked;
            _view.Bridge.Clicked += OnBridgeClicked;
            
            foreach (var city in _view.Cities)
            {
                city.Clicked += OnCityClicked;
            }
            
            // Parents learn about the new view and its model before the scroll subscriptions
            // begin.
            DispatchBubblingEvent(new IslandViewCreatedEvent(_view, _model));

            _eventAggregator.IslandsScrollFinishing.Subscribe(OnScrollFinishing);
            _eventAggregator.IslandsScrollFinished.Subscribe(OnScrollFinished);
            _eventAggregator.IslandsScrollOffsetChanged.Subscribe(OnScrollOffsetChanged);
            _isScrollOffsetMutable = true;
        }

        protected override void OnStop()
        {
            // _view is still null if stop ran before the asynchronous start produced a view, or if
            // that start bailed out.
            if (_view != null)
            {
                _view.Milestone.Clicked -= OnMilestoneClicked;
                _view.Bridge.Clicked -= OnBridgeClicked;
                
                foreach (var city in _view.Cities)
                {
                    city.Clicked -= OnCityClicked;
                }
                
                _view.RemoveFromParentSafe(ComponentRemoveMode.Dispose);
            }

            _eventAggregator.IslandsScrollOffsetChanged.Unsubscribe(OnScrollOffsetChanged);
            _eventAggregator.IslandsScrollFinishing.Unsubscribe(OnScrollFinishing);
            _eventAggregator.IslandsScrollFinished.Unsubscribe(OnScrollFinished);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The city view reports its position in the island's city list. The model maps that
        /// position to the city id, and the click position is sent as zero.
        /// </summary>
        private void OnCityClicked(int cityIndex)
        {
            var cityId = _model.CityIds[cityIndex];
            DispatchBubblingEvent(new CityClickedEvent(cityId, Vector2D.Zero));
        }

        private void OnMilestoneClicked()
        {
            var id = _model.MilestoneId;
            DispatchBubblingEvent(new OpenMapMilestoneEvent(id));
        }

        private void OnBridgeClicked()
        {
            // The tooltip shows the name the facade returns for this island's index.
            var cityName = _facade.GetLastCityName(_model.Index);   
            _view.Bridge.ShowTooltip(cityName);
        }

        /// <summary>
        /// The parallax is reset to its initial position, and later offset changes are ignored
        /// until OnScrollFinished. Without this, offsets still arriving during the finish would
        /// move it off the reset position.
        /// </summary>
        private void OnScrollFinishing(float _)
        {
            _isScrollOffsetMutable = false;
            _view.ParallaxControl.SetInitialPosition();
        }

        private void OnScrollOffsetChanged(float offset)
        {
            if (_isScrollOffsetMutable)
            {
                _view.ParallaxControl.HandleOffsetChange(offset);
            }
        }

        private void OnScrollFinished(float _)
        {
            _isScrollOffsetMutable = true;
        }
    }
}
