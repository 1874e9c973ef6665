/*
 * Declares a store of FeaturedDocksDataModel entries keyed by item type and id, with parallel
 * overloads for integer and string ids and an Updated event.
 */
using System;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks
{
	public interface IFeaturedDocksBadgeDataRepository
	{
		event Action Updated;

		void Update(ItemType type, int id, FeaturedDocksDataModel dataModel);

		FeaturedDocksDataModel Get(ItemType type, int id);

		void Remove(ItemType type, int id);

		void Update(ItemType type, string id, FeaturedDocksDataModel dataModel);

		FeaturedDocksDataModel Get(ItemType type, string id);

		void Remove(ItemType type, string id);
	}
}
