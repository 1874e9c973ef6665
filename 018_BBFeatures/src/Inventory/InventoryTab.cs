using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory
{
	[SuppressMessage("Style", "IDE1006")]
	public enum InventoryTab
	{
		UserInfo,
		CityPostcards,
		CollectionItems,
		CustomDaubers,
		AvatarFrames,
		UserAchievements,
		FriendAchievements,
		StarMarketplace,
		Stars,
		// The collection pass winning popup's decor tabs (a city's, the general one).
		CityDecor,
		Decor,
		// The menu panel (017 Panels/Side/Menu) opens the inventory on it.
		Booster,
		// The name of UserInfo that 017's Facelift profile widget opens the inventory with.
		Activities = UserInfo,
		// The names of CollectionItems that 017's friends panel and centre open a friend's inventory with.
		CardCollection = CollectionItems,
		Collection = CollectionItems,
		FriendCards = CollectionItems,
		// The names 014's collection rack (CollectionPuzzles) and pre-round widget (Collections) open it by.
		CollectionPuzzles = CollectionItems,
		Collections = CollectionItems
	}
}
