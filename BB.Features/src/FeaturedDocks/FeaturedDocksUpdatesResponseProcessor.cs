/*
 * Stores the featured docks part of an update response, or a DTO passed in directly. Each
 * collapsed top item of the bingo and slots docks is written to the badge data repository as a
 * model stamped with the response timestamp. After that, the whole DTO goes to the DTO cache. A
 * null featured docks DTO leaves both stores untouched.
 */
using BB.Features.Communication.User.Model;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.FeaturedDocks.Dtos;
using BB.Utils;

namespace BB.Features.FeaturedDocks
{
	internal class FeaturedDocksUpdatesResponseProcessor : IFeaturedDocksUpdatesResponseProcessor, IFeaturedDocksCollector
	{
		private readonly IFeaturedDocksDtoCache _dtoCache;
		private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

		public FeaturedDocksUpdatesResponseProcessor(IFeaturedDocksDtoCache dtoCache, IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
		{
			_dtoCache = dtoCache;
			_featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
		}

		public void Process(CheckUpdatesResponse response)
		{
			Collect(response.featuredDocks, response.timestamp);
		}

		public void Collect(FeaturedDocksDto featuredDocks, long timestamp)
		{
			if (featuredDocks != null)
			{
				ProcessTopItems(featuredDocks, timestamp);
				ProcessCache(featuredDocks);
			}
		}

		private void ProcessTopItems(FeaturedDocksDto featuredDocksDto, long timestamp)
		{
			var bingoTopItems = featuredDocksDto.bingo.collapsed_dock.top_items;
			ProcessTopItems(bingoTopItems, timestamp);
			
			var slotTopItems = featuredDocksDto.slots.collapsed_dock.top_items;
			ProcessTopItems(slotTopItems, timestamp);
		}

		private void ProcessTopItems(ItemDto[] itemDtos, long timestamp)
		{
			if (itemDtos != null)
			{
				// Null item arrays and null entries are skipped, so a partial list still updates
				// the items that are present.
				itemDtos.ForEach(dto => ProcessTopItem(dto, timestamp));
			}
		}
		
		private void ProcessTopItem(ItemDto itemDto, long timestamp)
		{
			if (itemDto != null)
			{
				var type = itemDto.type.ToItemType();
				var data = itemDto.ToModel(timestamp);
				// This overwrites the record without the compare-before-write step used by the
				// repository extension methods.
				_featuredDocksBadgeDataRepository.Update(type, itemDto.id, data);
			}
		}
		
		private void ProcessCache(FeaturedDocksDto featuredDocksDto)
		{
			_dtoCache.Update(featuredDocksDto);
		}
	}
}
