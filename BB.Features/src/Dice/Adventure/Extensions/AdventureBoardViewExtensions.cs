/*
 * Maps board tiles to their view components: it keeps tiles whose action type matches one of
 * tilesTypes, looks up each tile's view by index, and drops views that are not of type T.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Utils;

namespace BB.Features.Dice.Adventure.Extensions
{
	internal static class AdventureBoardViewExtensions
	{
		public static IReadOnlyList<T> GetTileComponents<T>(
			this IBoardView boardView, IReadOnlyList<TileModel> tiles, params TileActionType[] tilesTypes )
			where T : TileComponent
		{
			// The result keeps the order of tiles. An empty tilesTypes array is passed to In as it
			// stands.
			return tiles
				.Where( t => t.Action.Type.In( tilesTypes ) )
				.Select( t =>  boardView.GetTile( t.Index ) )
				.OfType<T>()
				.ToList();
		}
	}
}
