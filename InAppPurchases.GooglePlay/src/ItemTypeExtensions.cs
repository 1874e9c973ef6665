using System;
using InAppPurchases.GooglePlay.Model;

namespace InAppPurchases.GooglePlay
{
	/// <summary>
	/// Converts between the shared sku type and the store's item type; a type the other side has
	/// no kind for throws.
	/// </summary>
	public static class ItemTypeExtensions
	{
		public static ItemType ToItemType(this SkuType skuType)
		{
			switch (skuType)
			{
				case SkuType.InApp:
					return ItemType.InApp;
				case SkuType.Subscription:
					return ItemType.Subs;
				default:
					throw new ArgumentOutOfRangeException(nameof(skuType), skuType, null);
			}
		}

		public static SkuType ToSkuType(this ItemType itemType)
		{
			switch (itemType)
			{
				case ItemType.InApp:
					return SkuType.InApp;
				case ItemType.Subs:
					return SkuType.Subscription;
				default:
					throw new ArgumentOutOfRangeException(nameof(itemType), itemType, null);
			}
		}
	}
}
