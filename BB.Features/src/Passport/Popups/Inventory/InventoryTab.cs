/*
 * Inventory popup tabs. Undefined is the zero default.
 */
namespace BB.Features.Passport.Popups.Inventory
{
	public enum InventoryTab
	{
		Undefined = 0,

		Postcards,

		CollectionItems,
	}
}
