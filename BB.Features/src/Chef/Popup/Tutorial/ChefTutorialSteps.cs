/*
 * String keys for chef tutorial steps, such as CollectChest, which the chest-collect step passes
 * to its collector.
 */
namespace BB.Features.Chef.Popup.Tutorial
{
    internal class ChefTutorialSteps
    {
        public const string ShowVideo = "tutorial_video";
        public const string ShowWelcomePopup = "welcome";
        public const string ShowMenuExplanation = "menu";
        public const string CollectChest = "collect_chest";
        public const string DishReady = "dish_ready";
        public const string MakeDish = "cook_dish";
        /// <summary>
        /// Same string as ChefTutorialImpressions.ChefTutorialFinishedImpression.
        /// </summary>
        public const string ShowFinishPopup = "finished";

        public const string ShowRulesPopup = "how_to_play";
        public const string ShowIngredientsRulesPopup = "how_to_ingredients";
        public const string ShowCategoriesAndSetsExplanation = "categories_n_sets";
        public const string ShowAskForIngredientExplanation = "can_ask_friend";
        public const string ShowGoToGardenPopupNewbie = "can_plant";
        public const string ShowIngredientPopupAskForIngredientExplanationPopup = "ask_friend";
        public const string ShowFinishPopupNewbie = "all_set_newbie";
        public const string ShowFinishPopupOld = "all_set_old";
    }
}
