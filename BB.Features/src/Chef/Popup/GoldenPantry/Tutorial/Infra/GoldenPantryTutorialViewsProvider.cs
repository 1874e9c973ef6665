/*
 * Holds the glass table and golden pantry table components in settable properties, serving both
 * the views-provider and views-informer interfaces. Each property is null until it is set.
 */
using BB.Features.Chef.Popup.GoldenPantry.Infrastructure;
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;
using BB.Features.Tutorial;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra
{
    internal class GoldenPantryTutorialViewsProvider : IGoldenPantryTutorialViewsProvider, IGoldenPantryViewsInformer
    {
        public IChefGlassTableComponent GlassTable { get; set; }
        public IChefGoldenPantryTableComponent GoldenPantryTable { get; set; }
    }
}
