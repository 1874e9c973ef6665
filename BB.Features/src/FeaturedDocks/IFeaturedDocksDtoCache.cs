using BB.Features.FeaturedDocks.Dtos;
using System;

namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// Cached bingo and slots dock DTOs; Updated fires on changes.
	/// </summary>
	public interface IFeaturedDocksDtoCache
	{
		event Action Updated;

		FeaturedDockDto BingoDockDto { get; }

		FeaturedDockDto SlotsDockDto { get; }

		/// <summary>
		/// Whether the seasonal offer is still hidden by gradual unlock; its locker clears it.
		/// </summary>
		bool IsLockedSeasonalOffer { get; set; }

		void Update(FeaturedDocksDto dto);

		void UpdateBingoTopItem(ItemDto topItem);

		void RemoveBingoTopItem(ItemDto topItem);

		/// <summary>
		/// Replaces the items of the collapsed bingo dock.
		/// </summary>
		void UpdateBingoCollapsedDockItems(ItemDto[] items);
	}
}
