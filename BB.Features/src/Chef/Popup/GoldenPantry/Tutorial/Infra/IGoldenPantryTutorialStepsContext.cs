/*
 * Tutorial step context for the golden pantry, joining the shared tutorial step and scene services
 * with access to the glass table and ingredients table components.
 */
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra
{
    internal interface IGoldenPantryTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        IChefGlassTableComponent GlassTable { get; }
        IChefGoldenPantryTableComponent GoldenPantryTable { get; }
    }
}
