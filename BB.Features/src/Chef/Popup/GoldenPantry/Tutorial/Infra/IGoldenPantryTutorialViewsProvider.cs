/*
 * Supplies the glass table and golden pantry table components to golden pantry tutorial code, with
 * no other members.
 */
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra
{
    internal interface IGoldenPantryTutorialViewsProvider
    {
        IChefGlassTableComponent GlassTable { get; }
        IChefGoldenPantryTableComponent GoldenPantryTable { get; }
    }
}
