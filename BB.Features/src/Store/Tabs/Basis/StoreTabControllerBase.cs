/*
 * Base controller for a store tab that starts asynchronously and, once started, sends one store
 * impression. The impression's context records where the freebie tile and the video-ads tile sit
 * in the tab. OnStart keeps the task from the overridable OnStartAsync in ControllerStarted,
 * awaits it, and sends the impression only if the controller is still alive and the task returned
 * true. The base class never adds to TileViews. It only reads them when building the impression
 * context and clears them on stop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Store.Analytics;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using BB.Features.Store.MainPopup;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Utils;
using static BB.Features.Store.MainPopup.StoreTilesControllerParameters;

namespace BB.Features.Store.Tabs.Basis
{
    internal abstract class StoreTabControllerBase : ControllerBase
    {
        private const string FreebiePositionInstrumentationKey = "freebieTilePosition";
        private const string VideoAdsPositionInstrumentationKey = "videoAdsTilePosition";

        private readonly IStoreAnalytics _storeAnalytics;
        private readonly InstrumentationDataForStoreOpening _instrumentationData;
        protected readonly StoreTabModel StoreTabModel;
        protected readonly MainPopup.Views.IStorePopupView StorePopupView;
        protected readonly List<ITileView> TileViews;

        protected StoreTabControllerBase(StoreTilesControllerParameters parameters,
            IStoreAnalytics storeAnalytics)
        {
            StoreTabModel = parameters.StoreTabModel;
            StorePopupView = parameters.StorePopupView;
            _storeAnalytics = storeAnalytics;
            _instrumentationData = parameters.InstrumentationData;
            TileViews = new List<ITileView>();
        }

        public Task<bool> ControllerStarted { get; private set; }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// ControllerStarted is assigned before the await so other code can await the same start
        /// task. The IsControllerAlive check stops an impression from being sent when the
        /// controller stopped while OnStartAsync was still running.
        /// </summary>
        protected sealed override async void OnStart()
        {
            ControllerStarted = OnStartAsync();
            var result = await ControllerStarted;
            if (IsControllerAlive && result)
            {
                SendTileLineIsShownImpression();
            }
        }

        protected override void OnStop()
        {
            TileViews.Clear();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The default completes synchronously with true, so a tab without its own start logic
        /// sends the impression right away.
        /// </summary>
        protected virtual Task<bool> OnStartAsync()
        {
            return Task.FromResult(true);
        }

        private void SendTileLineIsShownImpression()
        {
            _storeAnalytics.SendStoreImpression(StoreTabModel.Type, _instrumentationData.StoreImpressionType,
                GetUpdatedContext(), _instrumentationData.StoreOpeningContext);
        }

        /// <summary>
        /// Positions are 1-based ranks after sorting tiles by ViewModel.Id, not their order in
        /// TileViews. For example, with ids 5, 2 and 9 and the freebie at id 9, the sorted order is
        /// 2, 5, 9, the index is 2 and the value is "3". A missing tile type gives a null value.
        /// </summary>
        private ReadOnlyDictionary<string, string> GetUpdatedContext()
        {
            var sortedTiles = TileViews.OrderBy(v => v.ViewModel.Id).ToArray();
            var freebieIndex = sortedTiles.IndexOf(item => item is IFreebieTileView);
            string freebieCardIndex = freebieIndex != -1 ? (freebieIndex + 1).ToString() : null;
            var videoAdsIndex = sortedTiles.IndexOf(item => item is IVideoAdsTileView);
            string videoAdsCardIndex = videoAdsIndex != -1 ? (videoAdsIndex + 1).ToString() : null;
            // The model's Context is copied, so the added keys never change StoreTabModel.Context.
            // Dictionary.Add throws if the copy already holds either position key.
            var context = StoreTabModel.Context.ToDictionary(x => x.Key, x => x.Value);
            context.Add(FreebiePositionInstrumentationKey, freebieCardIndex);
            context.Add(VideoAdsPositionInstrumentationKey, videoAdsCardIndex);

            return new ReadOnlyDictionary<string, string>(context);
        }
    }
}
