/*
 * Carries one dish row for the ingredient table. The name, cooked and locked flags stay writable,
 * while the image path and remaining amount are fixed at construction.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal class ChefDishIngredientInfoPopupViewModel
    {
        public string Name;
        public bool WasCooked;
        public bool IsLocked;

        public readonly string ImagePath;
        public readonly long RestAmountToCook;

        public ChefDishIngredientInfoPopupViewModel(string name, bool wasCooked, bool isLocked, string imagePath, long restAmountToCook)
        {
            Name = name;
            WasCooked = wasCooked;
            IsLocked = isLocked;
            ImagePath = imagePath;
            RestAmountToCook = restAmountToCook;
        }
    }
}
