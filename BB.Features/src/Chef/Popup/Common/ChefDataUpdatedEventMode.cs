#nullable enable

namespace BB.Features.Chef.Popup.Common
{
	public enum ChefDataUpdatedEventMode
	{
		/// <summary>
		/// GetDataReceived is zero, the default for an unset mode.
		/// </summary>
		GetDataReceived = 0,
		CookDataReceived = 1,
		HourlyChestCollected = 2,
		TiersMapDataReceived = 3,
		PantryPassIngredientsCollected = 4,
		Full = GetDataReceived,
		// The user's chef data is what the get-data request answers.
		UserChefDataReceived = GetDataReceived,
		// Collecting the pantry passes' ingredients is what updates the golden pantry.
		GoldenPantryUpdated = PantryPassIngredientsCollected
	}
}
