/*
 * Two set-only properties that receive the glass table and pantry table components. This interface
 * offers no way to read them back.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Infrastructure
{
    using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
    using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;

    internal interface IGoldenPantryViewsInformer
    {
        IChefGlassTableComponent GlassTable
        {
            set;
        }

        IChefGoldenPantryTableComponent GoldenPantryTable
        {
            set;
        }
    }
}
