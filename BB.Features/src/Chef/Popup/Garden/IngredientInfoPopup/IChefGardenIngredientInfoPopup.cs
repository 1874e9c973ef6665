/*
 * Ingredient info popup whose result is a ChefGardenSeed. It can be shown and hidden, and Setup
 * fills it with a content view and an IngredientModel.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using BB.Assets;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.Garden.Models;
    using BB.Features.Utils.Showing.Views;

    internal interface IChefGardenIngredientInfoPopup : IContentViewWithResult<ChefGardenSeed>, IShowablePopup, IHidablePopup
    {
        void Setup(IChefGardenIngredientInfoContentView contentView, IngredientModel ingredient);
    }
}
