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
		// The menu panel (BB.App Panels/Side/Menu) opens the inventory on it.
		Booster
	}
}
