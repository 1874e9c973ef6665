/*
 * Holds one dish's display data for the menu table. Every field is fixed at construction except
 * Selected, which the table model factory sets afterward.
 */
namespace BB.Features.Chef.Popup.FoodieMain.Menu.Item
{
	internal class ChefMenuDishViewModel
	{
		public readonly string ImagePath;
		public readonly string Name;
		public readonly long CreditsAmount;
		public readonly long TierPointsAmount;
		
		public bool Selected;

		public ChefMenuDishViewModel(string imagePath, string name, long creditsAmount, long tierPointsAmount)
		{
			ImagePath = imagePath;
			Name = name;
			CreditsAmount = creditsAmount;
			TierPointsAmount = tierPointsAmount;
		}
	}
}
