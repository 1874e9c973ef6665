/*
 * Base for controllers that drive a group of tiles within one tile line. The constructor copies
 * the tab context, tile models and view list out of Parameters. OnInitialize creates the
 * ControllerStarted task. OnStart awaits the subclass's StartControllerAsync and then completes
 * that task if the controller is still alive, and OnDispose completes it as well.
 */
using BB.Controllers;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis.Tiles;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Store.Tiles
{
	/// <summary>
	/// Base class for controllers representing tiles in a tiles line + represents business logic for those Tiles
	/// </summary>
	internal abstract class TilesControllerBase : ControllerBase
	{
		protected readonly StoreTabContextModel StoreTabContext;
		protected readonly TileModel[] TileModels;
		protected readonly IList<ITileView> TilesInTileLine;
		/// <summary>
		/// Backs ControllerStarted; it is created in OnInitialize, so ControllerStarted is null
		/// before then.
		/// </summary>
		private TaskCompletionSource<object> _controllerStartedTcs;

		protected TilesControllerBase(Parameters parameters)
		{
			StoreTabContext = parameters.StoreTabContext;
			TileModels = parameters.Tiles;
			TilesInTileLine = parameters.TilesInTileLine;
		}

		public Task ControllerStarted { get; private set; }

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
			_controllerStartedTcs = new TaskCompletionSource<object>();
			ControllerStarted = _controllerStartedTcs.Task;
		}

		protected override void OnDispose()
		{
			_controllerStartedTcs.TrySetResult(null);
		}

		protected override async void OnStart()
		{
			await StartControllerAsync(StopToken);

			// Completion is skipped if the controller died while starting. In that case the
			// TrySetResult in OnDispose is what releases awaiters such as
			// TilesLineController.CreateTilesAsync.
			if (IsControllerAlive)
			{
				_controllerStartedTcs.SetResult(null);
			}
		}

		protected override void OnStop()
		{
		}

		protected abstract Task StartControllerAsync(System.Threading.CancellationToken token);

		public class Parameters
		{
			public readonly StoreTabContextModel StoreTabContext;
			public readonly TileModel[] Tiles;
			public readonly IList<ITileView> TilesInTileLine;

			public Parameters(StoreTabContextModel storeTabContext, TileModel[] tiles,
				IList<ITileView> tilesInTileLine)
			{
				StoreTabContext = storeTabContext;
				Tiles = tiles;
				TilesInTileLine = tilesInTileLine;
			}
		}
	}
}
