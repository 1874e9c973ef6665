/*
 * Drives one line of store tiles. On start it filters the line model's visible tiles by type and
 * creates one child controller per type that has tiles: featured system, freebie, and video ads
 * only when no freebie is visible and the feature is on. It then waits until every child reports
 * started and subscribes to Hidden on each view in the list it shares with them. When a view is
 * hidden, its model is marked hidden and the view leaves the list, which may request a store
 * update so a video ads tile can be shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Store.Analytics;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Features.Store.Extensions.Freebies.Tile;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Communication.Models;
using BB.Features.Store.Extensions.VideoAds.Tile;
using BB.Features.Store.MainPopup;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis.Events;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tiles;
using BB.Features.Store.Tiles.Basis;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.Features.VideoAds;
using BB.Utils;
using Monosyne;

namespace BB.Features.Store.TilesLine
{
	/// <summary>
	/// Controller representing tiles in tiles line (e.g. 1 x 7). 
	/// </summary>
	internal class TilesLineController : ControllerBase
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly TilesLineModel _tilesLine;
		private readonly IVideoAdsSettings _videoAdsSettings;
		private readonly IStoreUpdateRequestAggregator _storeUpdateRequestAggregator;
		private readonly ITabView _tabView;
		/// <summary>
		/// This is the same list instance handed to every child controller through
		/// TilesControllerBase.Parameters; hidden views are removed from it here.
		/// </summary>
		private readonly IList<ITileView> _tileViewsCreated;
		/// <summary>
		/// Backs ControllerStarted; it is completed when tile creation ends or when the controller
		/// stops, whichever happens first.
		/// </summary>
		private TaskCompletionSource<Unit> _controllerStartedTcs;

		public TilesLineController(Parameters parameters, ICreateControllerCommand createControllerCommand,
			IVideoAdsSettings videoAdsSettings, IStoreUpdateRequestAggregator storeUpdateRequestAggregator)
		{
			_createControllerCommand = createControllerCommand;
			_tilesLine = parameters.TilesLineModel;
			_tileViewsCreated = parameters.TilesInTileLine;
			_videoAdsSettings = videoAdsSettings;
			_storeUpdateRequestAggregator = storeUpdateRequestAggregator;
			_tabView = parameters.TabView;
		}

		public Task<Unit> ControllerStarted { get; private set; }

		protected override void OnInitialize()
		{
			_controllerStartedTcs = new TaskCompletionSource<Unit>();
			ControllerStarted = _controllerStartedTcs.Task;
		}

		protected override bool HandleEvent(IEvent e)
		{
			if (e is HideTileRequestedEvent hideTileRequestedEvent)
			{
				// Returning true marks the event handled, so base.HandleEvent never sees it. Only
				// the hide animation runs here; the model is updated later, in OnTileHidden.
				OnHideTileRequested(hideTileRequestedEvent.TileView);
				return true;
			}

			return base.HandleEvent(e);
		}

		protected override async void OnStart()
		{
			await CreateTilesAsync();
			if (IsControllerAlive)
			{
				// TrySetResult is used because OnStop may already have completed the task.
				_controllerStartedTcs.TrySetResult(Unit.Nothing);
			}
		}

		protected override void OnStop()
		{
			_tileViewsCreated.ForEach(v => v.Hidden -= OnTileHidden);
			// This releases awaiters of ControllerStarted if the line stops before its tiles
			// finish starting.
			_controllerStartedTcs.TrySetResult(Unit.Nothing);
		}

		protected override void OnDispose()
		{
		}

		private async void OnHideTileRequested(ITileView view)
		{
			await _tabView.TabAnimator.HideTileAsync(view, StopToken);
		}

		private void OnTileHidden(ITileView view)
		{
			// A view is matched to its model when the view model's Id equals the tile's
			// PositionInTileLine. If nothing matches, the model stays unchanged, but the view is
			// still detached and dropped.
			TileModel hiddenTile = _tilesLine.Tiles.FirstOrDefault(t => t.PositionInTileLine == view.ViewModel.Id);

			if (hiddenTile != null)
			{
				_tilesLine.HideTile(hiddenTile);
			}

			view.Hidden -= OnTileHidden;
			_tileViewsCreated.Remove(view);
			// This must run after HideTile so that the just-hidden freebie no longer counts as
			// visible. Example: in a line with one freebie and one video ads tile, hiding the
			// freebie leaves zero visible freebies, so with the feature on an update is requested.
			UpdateStoreIfNecessary(view);
		}

		private void UpdateStoreIfNecessary(ITileView view)
		{
			int visibleTilesCount = _tilesLine.Tiles.Count(t =>
				t.Type == TileType.FreebieTile && _tilesLine.IsVisible(t));
			bool isFreebieTileView = view is IFreebieTileView;

			// The update needs all of the following: a freebie view was hidden, no freebie is
			// still visible, video ads are enabled, and the model holds a visible video ads tile.
			// CreateVideoAdsTilesAsync skips that tile while any freebie is visible.
			if (isFreebieTileView && visibleTilesCount <= 0 && _videoAdsSettings.FeatureEnabled &&
			    IsVideoAdsTileAvailable())
			{
				_storeUpdateRequestAggregator.RequestUpdate(StoreUpdatingReason.NeedShowVideoAdsTile);
			}
		}

		private bool IsVideoAdsTileAvailable()
		{
			return _tilesLine.Tiles.Any(
				tile => tile.Type == TileType.VideoAdsTile && _tilesLine.IsVisible(tile));
		}

		private async Task CreateTilesAsync()
		{
			// The three children are created and started concurrently. A type with no visible
			// tiles contributes an already completed task.
			await Task.WhenAll(
				CreateFsTilesAsync(),
				CreateFreebieTilesAsync(),
				CreateVideoAdsTilesAsync());

			if (IsControllerAlive)
			{
				// Every view in the shared list at this point is subscribed, but only if this
				// controller survived startup.
				_tileViewsCreated.ForEach(v => v.Hidden += OnTileHidden);
			}
		}

		private Task CreateFsTilesAsync()
		{
			FeaturedSystemTileModel[] fsTileModels = _tilesLine.Tiles
				.Where(t => t.Type == TileType.FeaturedSystemTile && _tilesLine.IsVisible(t)).Cast<FeaturedSystemTileModel>()
				.ToArray();

			if (fsTileModels.Length < 1)
			{
				return Task.CompletedTask;
			}

			TilesControllerBase.Parameters fsParameters =
				new TilesControllerBase.Parameters(_tilesLine.Context, fsTileModels, _tileViewsCreated);

			return _createControllerCommand
				.CreateAndAddController<FeaturedSystemTilesController, TilesControllerBase.Parameters>(this, fsParameters)
				.ControllerStarted;
		}

		private Task CreateFreebieTilesAsync()
		{
			FreebieTileModel[] freebieTileModels = _tilesLine.Tiles
				.Where(t => t.Type == TileType.FreebieTile && _tilesLine.IsVisible(t))
				.Cast<FreebieTileModel>()
				.ToArray();

			if (freebieTileModels.Length < 1)
			{
				return Task.CompletedTask;
			}

			TilesControllerBase.Parameters freebieParameters =
				new TilesControllerBase.Parameters(_tilesLine.Context, freebieTileModels, _tileViewsCreated);

			return _createControllerCommand
				.CreateAndAddController<FreebieTilesController, TilesControllerBase.Parameters>(this, freebieParameters)
				.ControllerStarted;
		}

		private Task CreateVideoAdsTilesAsync()
		{
			int freeTilesCount = _tilesLine.Tiles.Count(
				t => t.Type == TileType.FreebieTile && _tilesLine.IsVisible(t));

			VideoAdsTileModel[] videoAdsTileModels = _tilesLine.Tiles
				.Where(t => t.Type == TileType.VideoAdsTile && _tilesLine.IsVisible(t))
				.Cast<VideoAdsTileModel>()
				.ToArray();

			// No video ads controller is created if any freebie is visible, the feature is off, or
			// there is no visible video ads tile.
			if (!_videoAdsSettings.FeatureEnabled || freeTilesCount > 0 || videoAdsTileModels.Length < 1)
			{
				return Task.CompletedTask;
			}

			TilesControllerBase.Parameters parameters = new TilesControllerBase.Parameters(_tilesLine.Context, videoAdsTileModels, _tileViewsCreated);

			return _createControllerCommand
				.CreateAndAddController<VideoAdsTilesController, TilesControllerBase.Parameters>(this, parameters)
				.ControllerStarted;
		}

		public class Parameters
		{
			public readonly TilesLineModel TilesLineModel;
			public readonly IList<ITileView> TilesInTileLine;
			public readonly ITabView TabView;

			public Parameters(TilesLineModel tilesLineModel, IList<ITileView> tilesInTileLine, ITabView tabView)
			{
				TilesLineModel = tilesLineModel;
				TilesInTileLine = tilesInTileLine;
				TabView = tabView;
			}
		}
	}
}
