/*
 * Tiers of city collection items. NotSet is an alias of Undefined, and both equal 0.
 */
namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems.Models
{
	public enum CityCollectionItemsType
	{
		Undefined = 0,

		Bronze,

		Silver,

		Gold,

		NotSet = Undefined,
	}
}
