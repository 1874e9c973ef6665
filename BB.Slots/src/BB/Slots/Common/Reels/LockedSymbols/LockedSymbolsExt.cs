/*
 * Helpers for the locked symbols feature: a unit lookup, a check that the client behavior carries
 * locked settings, and two conversions from server positions to LockedCellModel. Both conversions
 * turn the one-based OrderId into a zero-based row, so OrderId 1 gives row 0. Both emit cells
 * grouped by GroupId, in the order each group first appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal static class LockedSymbolsExt
	{
		public static ILockedSymbolsUnit GetLockedSymbolsUnit(this IApparatus apparatus)
		{
			return apparatus.GetUnit<ILockedSymbolsUnit>();
		}

		public static bool HasSettings(this IApparatus apparatus)
		{
			return apparatus.Model.Info.ClientBehavior.LockedSymbolsSettings != Networking.Models.Machine.LockedSymbolsSettingsModel.Empty;
		}

		public static IReadOnlyList<LockedCellModel> ToMap(this IReadOnlyList<LockedPositionModel> positions, IApparatus apparatus)
		{
			var lockedCells = new List<LockedCellModel>(positions.Count);
			foreach (var positionsGroup in positions.GroupBy(p => p.GroupId))
			{
				// The reel index is resolved once per group through the reels unit.
				var reelIndex = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(positionsGroup.Key);
				foreach (var position in positionsGroup)
				{
					lockedCells.Add(new LockedCellModel(reelIndex, position.OrderId - 1, position.SymbolId, position.GroupId));
				}
			}

			return lockedCells;
		}

		public static IReadOnlyList<LockedCellModel> ToMap(this IReadOnlyList<LockedPositionModel> positions)
		{
			var lockedCells = new List<LockedCellModel>(positions.Count);
			foreach (var positionsGroup in positions.GroupBy(p => p.GroupId))
			{
				foreach (var position in positionsGroup)
				{
					// Reel is -1 here because no apparatus is available to resolve it, so
					// consumers match on GroupId.
					lockedCells.Add(new LockedCellModel(-1, position.OrderId - 1, position.SymbolId, position.GroupId));
				}
			}

			return lockedCells;
		}
	}
}
