/*
 * Registers the Wonderland tutorial's nineteen step classes against IChefTutorialStep. Unlike the
 * Family Reunion module, it registers no step views, initializers or appliers.
 */
using BB.Features.Chef.Popup.Tutorial.Steps;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Tutorial.Composition
{
    public class WonderlandTutorialModule : ICompositionModule
    {
        /// <summary>
        /// Load is virtual, so a derived module can override it and extend or replace these
        /// registrations, calling base.Load to keep them.
        /// </summary>
        public virtual void Load(ContainerBuilder builder)
        {
            // Steps that explain the features area and each of its features.
            builder.Register<IChefTutorialStep, ChefShowFeaturesAreaExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowFeaturesAreaShortExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowSpecialDishFeatureExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowLeaderBoardFeatureExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowGardenFeatureExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowMissionsFeatureExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefMakeFirstDishTutorialStep>();
            // Garden steps: the ingredients and button explanations, choosing a spot, planting,
            // watering and the seed explanation.
            builder.Register<IChefTutorialStep, ChefShowGardenIngredientsExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowGardenButtonExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefSelectGardenSpotTutorialStep>();
            builder.Register<IChefTutorialStep, ChefPlantGardenSeedTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowWateringExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowTiersExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefWaterGardenTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowSeedExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowMenuExplanationTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowWelcomePopupTutorialStep>();
            builder.Register<IChefTutorialStep, ChefShowFinishPopupTutorialStep>();
            builder.Register<IChefTutorialStep, ChefDishReadyTutorialStep>();
        }
    }
}
