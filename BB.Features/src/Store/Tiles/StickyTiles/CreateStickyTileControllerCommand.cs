/*
 * Builds and attaches the child controller for a sticky tile. The public Execute maps the tile
 * model's runtime type to a StickyTileType. The private overload turns that type into
 * TilesControllerBase.Parameters and asks ICreateControllerCommand to create the controller under
 * the given parent. Only FeaturedSystemTileModel is mapped, to FeaturedSystemTilesController; any
 * other model throws ArgumentOutOfRangeException.
 */
using BB.Commands;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tiles.FeaturedSystem;
using System;
using System.Collections.Generic;
using System.Threading;
using BB.Controllers;

namespace BB.Features.Store.Tiles.StickyTiles
{
	internal class CreateStickyTileControllerCommand : ICreateStickyTileControllerCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		public CreateStickyTileControllerCommand(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public TilesControllerBase Execute(ControllerBase parentController, StoreTabContextModel storeTabContext,
			TileModel stickyTileModel, List<ITileView> tileViews, CancellationToken token)
		{
			// The type test is the only mapping, so a null model fails it and reaches the throw
			// below.
			if (stickyTileModel is FeaturedSystemTileModel)
			{
				return Execute(parentController, StickyTileType.FeaturedSystem, storeTabContext,
					stickyTileModel, tileViews, token);
			}

			throw new ArgumentOutOfRangeException(nameof(stickyTileModel), stickyTileModel, null);
		}

		private TilesControllerBase Execute(ControllerBase parentController, StickyTileType stickyTileType,
			StoreTabContextModel storeTabContext, TileModel stickyTileModel, List<ITileView> tileViews,
			CancellationToken token)
		{
			if (stickyTileType == StickyTileType.FeaturedSystem)
			{
				// The single sticky model is wrapped in a one-element array, and the caller's view
				// list is passed on as the same instance, so the new controller shares it.
				var parameters = new TilesControllerBase.Parameters(storeTabContext,
					new[] {stickyTileModel}, tileViews);

				return _createControllerCommand
					.CreateAndAddController<FeaturedSystemTilesController, TilesControllerBase.Parameters>(
						parentController, parameters);
			}

			throw new ArgumentOutOfRangeException(nameof(stickyTileModel), stickyTileModel, null);
		}
	}
}
