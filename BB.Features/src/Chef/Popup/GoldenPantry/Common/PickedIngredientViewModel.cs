/*
 * Pairs one picked ingredient with the image path used to show it, plus a mutable IsShown flag
 * that starts false.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.GoldenPantry.Common
{
    internal class PickedIngredientViewModel : ViewModelBase
    {
        public readonly PickedIngredientModel PickedIngredient;
        public readonly string ImagePath;
        public bool IsShown;

        public PickedIngredientViewModel(PickedIngredientModel pickedIngredient, string imagePath)
        {
            PickedIngredient = pickedIngredient;
            ImagePath = imagePath;
        }
    }
}
