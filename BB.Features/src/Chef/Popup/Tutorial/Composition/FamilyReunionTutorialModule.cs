/*
 * Registers the Family Reunion tutorial with the container. Twelve step classes are registered
 * against IChefTutorialStep, some specific to Family Reunion and some shared Chef steps. Also
 * registered are one step view, two step initializers and one step applier.
 */
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers;
using BB.Features.Chef.Popup.Tutorial.Steps;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Tutorial.Composition
{
    public class FamilyReunionTutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Each step is registered under the same IChefTutorialStep interface; together the
            // twelve registrations make up this tutorial's step set.
            builder.Register<IChefTutorialStep, FamilyReunionShowWelcomePopupTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowRulesPopupTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowIngredientRulesPopupTutorialStep>();
            builder.Register<IChefTutorialStep, FamilyReunionShowMenuExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowCategoriesAndSetsExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, FamilyReunionDishReadyTutorialStep>();
            builder.Register<IChefTutorialStep, FamilyReunionMakeFirstDishTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowAskForIngredientExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowIngredientPopupAskForIngredientTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowGoToGardenPopupNewbieTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowAllSetPopupNewbieTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowAllSetPopupOldTutorialStep>();
            
            // The view used by the ask-for-ingredient step in the ingredient popup.
            builder.Register<IIngredientPopupAskForIngredientTutorialStepView, IngredientPopupAskForIngredientTutorialStepView>();
            
            // Initializers prepare the screen for a step. The tradable-ingredient dish gets both
            // an initializer and an applier, while the ingredient popup gets only an initializer.
            builder.Register<IChefTutorialStepInitializer, OpenDishWithTradableIngredientTutorialStepInitializer>();
            builder.Register<IChefTutorialStepInitializer, OpenIngredientPopupTutorialStepInitializer>();
            builder.Register<IChefTutorialStepApplier, OpenDishWithTradableIngredientTutorialStepApplier>();
        }
    }
}
