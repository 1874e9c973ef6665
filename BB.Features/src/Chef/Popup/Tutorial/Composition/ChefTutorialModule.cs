/*
 * Wires the chef tutorial into the container: its views, API, scoped shared services, the
 * controller, and the sets of tutorial steps, step appliers and step initializers. Steps, appliers
 * and initializers are each registered several times under one interface. Each shown applier and
 * initializer returns false for any step outside its own list, so a set of them can be tried one
 * by one until one accepts the step. The holder, provider, overlay factory and context are scoped
 * to the "Chef" lifetime scope, so they are shared within that scope.
 */
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.Features.Chef.Popup.Main.Headers.Regular.Main;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers;
using BB.Features.Chef.Popup.Tutorial.Steps;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Tutorial.Composition
{
    public class ChefTutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The overlay view and fade animator are marked ExternallyOwned, which leaves their
            // disposal to whoever owns them rather than to the container.
            builder.Register<IChefTutorialOverlayView, ChefTutorialOverlayView>().ExternallyOwned();
            builder.Register<ITutorialFadeAnimator, TutorialFadeAnimator>().ExternallyOwned();

            builder.Register<IChefTutorialApi, ChefTutorialApi>();

            // These three are shared within a scope tagged "Chef" instead of being created anew
            // for each dependent.
            builder.Register<IChefTutorialStepsHolder, ChefTutorialStepsHolder>()
                .InstancePerMatchingLifetimeScope("Chef");
            builder.Register<IChefTutorialStepsProvider, ChefTutorialStepsProvider>()
                .InstancePerMatchingLifetimeScope("Chef");
            builder.Register<IChefTutorialOverlayFactory, ChefTutorialOverlayFactory>()
                .InstancePerMatchingLifetimeScope("Chef");
            builder.Register<IChefTutorialNodeProvider, ChefTutorialNodeProvider>();
            builder.Register<IChefTutorialStepsHandler, ChefTutorialStepsHandler>();
            builder.Register<IChefTutorialChestCollector, ChefTutorialChestCollector>();
            builder.Register<IChefTutorialImpressionCommand, ChefTutorialImpressionCommand>();

            builder.Register<IChefRegularHeaderMainComponent, ChefRegularHeaderMainComponent>();
            builder.Register<IChefProgressBarComponent, ChefProgressBarComponent>();

            builder.RegisterController<ChefTutorialController>();
            
            // One scoped instance is exposed under both interfaces, so code that fills the context
            // through the initializer interface and code that reads it share the same object
            // within a "Chef" scope.
            builder.Register<ChefTutorialContext>()
                .As<IChefTutorialContext>()
                .As<IChefTutorialContextInitializer>()
                .InstancePerMatchingLifetimeScope("Chef");

            // Every tutorial step is registered under the same interface, so the container holds
            // all fourteen as implementations of IChefTutorialStep.
            builder.Register<IChefTutorialStep, ChefShowVideoTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowWelcomePopupTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowRulesPopupTutorialStep>();
            builder.Register<IChefTutorialStep, ChefCollectChestTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowIngredientRulesPopupTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowMenuExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowCategoriesAndSetsExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefDishReadyTutorialStep>();
            builder.Register<IChefTutorialStep, ChefMakeFirstDishTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowAskForIngredientExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowIngredientPopupAskForIngredientTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowGoToGardenPopupNewbieTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowAllSetPopupNewbieTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowAllSetPopupOldTutorialStep>();

            // The shown appliers cover separate steps. The main-page applier covers eight steps,
            // the kitchen applier covers MakeDish, the garden applier covers
            // ShowGoToGardenPopupNewbie, and the tradable-ingredient applier covers the two
            // ask-for-ingredient steps.
            builder.Register<IChefTutorialStepApplier, OpenMainPageTutorialStepApplier>();
            builder.Register<IChefTutorialStepApplier, OpenKitchenTutorialStepApplier>();
            builder.Register<IChefTutorialStepApplier, OpenGardenDishTutorialStepApplier>();
            builder.Register<IChefTutorialStepApplier, OpenDishWithTradableIngredientTutorialStepApplier>();

            // Each shown initializer accepts its own steps: MakeDish, ShowGoToGardenPopupNewbie,
            // ShowAskForIngredientExplanation and ShowIngredientPopupAskForIngredientExplanation.
            // Any other step makes it return false.
            builder.Register<IChefTutorialStepInitializer, OpenMainPageTutorialStepInitializer>();
            builder.Register<IChefTutorialStepInitializer, OpenFirstDishTutorialStepInitializer>();
            builder.Register<IChefTutorialStepInitializer, OpenGardenDishTutorialStepInitializer>();
            builder.Register<IChefTutorialStepInitializer, OpenDishWithTradableIngredientTutorialStepInitializer>();
            builder.Register<IChefTutorialStepInitializer, OpenIngredientPopupTutorialStepInitializer>();

            builder.Register<IIngredientPopupAskForIngredientTutorialStepView, IngredientPopupAskForIngredientTutorialStepView>();
        }
    }
}
