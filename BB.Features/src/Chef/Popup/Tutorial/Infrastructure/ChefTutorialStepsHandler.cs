/*
 * Reads the step names in input order and queues each recognised one in the steps holder. Unknown
 * names are skipped silently, and repeated names are dropped by the holder's set. A null array
 * throws as soon as foreach starts.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    /// <summary>
    /// Maps tutorial step names to step ids and adds them to the steps holder.
    /// </summary>
    internal class ChefTutorialStepsHandler : IChefTutorialStepsHandler
    {
        private readonly IChefTutorialStepsHolder _chefTutorialStepsHolder;

        public ChefTutorialStepsHandler(IChefTutorialStepsHolder chefTutorialStepsHolder)
        {
            _chefTutorialStepsHolder = chefTutorialStepsHolder;
        }

        /// <summary>
        /// Example: ["welcome", "menu", "foo", "welcome"] queues ShowWelcomePopup and then
        /// ShowMenuExplanation. "foo" fails the lookup, and the holder rejects the second
        /// ShowWelcomePopup.
        /// </summary>
        public void Handle(string[] tutorialSteps)
        {
            foreach (var step in tutorialSteps)
            {
                if (TryGetTutorialStep(step, out var tutorialStep))
                {
                    _chefTutorialStepsHolder.AddStep(tutorialStep);
                }
            }
        }

        /// <summary>
        /// A string switch matches whole values exactly and with case, so "Welcome" returns false.
        /// A null element falls to default. On false, stepId is None, which Handle never adds.
        /// </summary>
        private static bool TryGetTutorialStep(string tutorialStep, out ChefTutorialStepId stepId)
        {
            switch (tutorialStep)
            {
                // This is the only name that yields ShowVideo, a step id that
                // ChefTutorialNodeProvider has no node id for.
                case "tutorial_video":
                    stepId = ChefTutorialStepId.ShowVideo;
                    return true;
                case "welcome":
                    stepId = ChefTutorialStepId.ShowWelcomePopup;
                    return true;
                case "menu":
                    stepId = ChefTutorialStepId.ShowMenuExplanation;
                    return true;
                case "collect_chest":
                    stepId = ChefTutorialStepId.CollectChest;
                    return true;
                case "dish_ready":
                    stepId = ChefTutorialStepId.DishReady;
                    return true;
                case "cook_dish":
                    stepId = ChefTutorialStepId.MakeDish;
                    return true;
                case "how_to_play":
                    stepId = ChefTutorialStepId.ShowRulesPopup;
                    return true;
                case "how_to_ingredients":
                    stepId = ChefTutorialStepId.ShowIngredientsRulesPopup;
                    return true;
                case "categories_n_sets":
                    stepId = ChefTutorialStepId.ShowCategoriesAndSetsExplanation;
                    return true;
                case "can_ask_friend":
                    stepId = ChefTutorialStepId.ShowAskForIngredientExplanation;
                    return true;
                case "ask_friend":
                    stepId = ChefTutorialStepId.ShowIngredientPopupAskForIngredientExplanation;
                    return true;
                // "can_plant" maps to the go-to-garden popup step, not to a finish popup.
                case "can_plant":
                    stepId = ChefTutorialStepId.ShowGoToGardenPopupNewbie;
                    return true;
                case "all_set_newbie":
                    stepId = ChefTutorialStepId.ShowFinishPopupNewbie;
                    return true;
                case "all_set_old":
                    stepId = ChefTutorialStepId.ShowFinishPopupOld;
                    return true;
                default:
                    stepId = ChefTutorialStepId.None;
                    return false;
            }
        }
    }
}
