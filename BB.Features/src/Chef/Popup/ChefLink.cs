namespace BB.Features.Chef.Popup
{
	public enum ChefLink
	{
		/// <summary>
		/// Only OpenRestaurant is numbered, so inserting a member shifts all later values.
		/// </summary>
		OpenRestaurant = 0,
		OpenCategory,
		OpenSpecialDish,
		OpenDish,
		OpenRules,
		OpenIngredients,
		OpenTiersMap,
		OpenTiersTable,
		CollectHourlyChest,
		OpenGoldenPantry,
		OpenLeaderBoard,
		OpenGarden,
		OpenFeatureArea,
		// The name of OpenRestaurant (the chef's main view) that BB.App's Facelift chef widget uses.
		MainView = OpenRestaurant,
		// The names BB.Bingo's room tip result handler opens the dish and the garden by.
		DishScreen = OpenDish,
		GardenScreen = OpenGarden
	}
}
