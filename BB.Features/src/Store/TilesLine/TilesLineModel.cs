/*
 * Holds one line's tiles and tracks which of them are still visible. Every tile starts visible,
 * and HideTile only ever turns visibility off.
 */
using System.Collections.Generic;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Utils;

namespace BB.Features.Store.TilesLine
{
	/// <summary>
	/// Single line of tiles, e.g 1x5
	/// </summary>
	internal class TilesLineModel
	{
		private readonly Dictionary<TileModel, bool> _tilesVisibility = new Dictionary<TileModel, bool>();

		public readonly IReadOnlyCollection<TileModel> Tiles;
		public readonly StoreTabContextModel Context;

		public TilesLineModel(IReadOnlyCollection<TileModel> tiles, StoreTabContextModel storeTabContext)
		{
			Tiles = tiles;
			// A null collection leaves the map empty, so IsVisible is false for every tile. A tile
			// listed twice makes Add throw.
			Tiles?.ForEach(tile => _tilesVisibility.Add(tile, true));
			Context = storeTabContext;
		}

		public bool IsVisible(TileModel model)
		{
			return _tilesVisibility.TryGetValue(model, out bool isVisible) && isVisible;
		}

		public void HideTile(TileModel model)
		{
			if (_tilesVisibility.ContainsKey(model))
			{
				_tilesVisibility[model] = false;
			}
		}
	}
}
