/*
 * Places a dish can be opened from, each given a fixed numeric value.
 */
namespace BB.Features.Chef.Popup.Common
{
	public enum ChefDishOpenSource
	{
		Undefined = 0,
		OrderTicket = 3,
		Special = 4,
		MainMenu = 5,
		Deeplink = 6,
		RoomTip = 7,

		/// <summary>
		/// KitchenMenu aliases RoomTip, so both equal 7 and compare equal.
		/// </summary>
		KitchenMenu = RoomTip,
		KitchenSpecialButton = 8
	}
}
