/*
 * Step context that gives tutorial steps the glass table and golden pantry table components,
 * alongside the tutorial controller handed to the base class. Both components are fixed at
 * construction and cannot be replaced later.
 */
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra
{
    internal class GoldenPantryTutorialStepsContext : 
        TutorialStepsContext<IGoldenPantryTutorialStepsContext>, IGoldenPantryTutorialStepsContext
    {
        public GoldenPantryTutorialStepsContext(TutorialControllerBase<IGoldenPantryTutorialStepsContext> tutorialController, 
            IChefGlassTableComponent glassTable, IChefGoldenPantryTableComponent goldenPantryTable) : base(tutorialController)
        {
            GlassTable = glassTable;
            GoldenPantryTable = goldenPantryTable;
        }

        public IChefGlassTableComponent GlassTable { get; }
        public IChefGoldenPantryTableComponent GoldenPantryTable { get; }
    }
}
