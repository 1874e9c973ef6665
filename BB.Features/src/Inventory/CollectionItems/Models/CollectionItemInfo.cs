/*
 * Pairs one collection item with one city model; both references are set once in the constructor
 * and are readonly.
 */
using BB.Features.Models.Collections;
using BB.Features.City.Models;

namespace BB.Features.Inventory.CollectionItems.Models
{
	public class CollectionItemInfo
	{
		public readonly BB.Features.Models.Collections.CollectionItem Item;
		public readonly BB.Features.City.Models.CityModel City;

		public CollectionItemInfo(BB.Features.Models.Collections.CollectionItem item, BB.Features.City.Models.CityModel city)
		{
			Item = item;
			City = city;
		}
	}
}
