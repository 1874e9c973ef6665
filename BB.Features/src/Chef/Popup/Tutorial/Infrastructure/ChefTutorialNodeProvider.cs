/*
 * Maps a tutorial step id to the string id of its node. Any id not listed, such as ShowVideo or
 * None, makes it throw ArgumentOutOfRangeException. These node ids are a separate table from the
 * step names read by ChefTutorialStepsHandler: for example the name "menu" gives
 * ShowMenuExplanation, whose node id here is "show_menu_exp".
 */
using System;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal class ChefTutorialNodeProvider : IChefTutorialNodeProvider
    {
        public string GetStepNodeId(ChefTutorialStepId id)
        {
            switch (id)
            {
                case ChefTutorialStepId.ShowWelcomePopup:
                    return "show_welcome_popup";
				case ChefTutorialStepId.ShowMenuExplanation:
                    return "show_menu_exp";
                case ChefTutorialStepId.CollectChest:
                    return "collect_chest";
                case ChefTutorialStepId.DishReady:
                    return "select_dish";
                case ChefTutorialStepId.MakeDish:
                    return "make_dish";
                case ChefTutorialStepId.ShowRulesPopup:
                    return "show_rules_popup";
                case ChefTutorialStepId.ShowIngredientsRulesPopup:
                    return "get_ingredients_way";
                // Gives the same "show_menu_exp" as ShowMenuExplanation, so two step ids resolve
                // to one node id and a node id alone cannot tell them apart.
                case ChefTutorialStepId.ShowCategoriesAndSetsExplanation:
                    return "show_menu_exp";
                case ChefTutorialStepId.ShowAskForIngredientExplanation:
                    return "show_garden_ingredient_exp";
                case ChefTutorialStepId.ShowIngredientPopupAskForIngredientExplanation:
                    return "ingredient_request";
                case ChefTutorialStepId.ShowFinishPopupNewbie:
                    return "garden_popup";
                case ChefTutorialStepId.ShowFinishPopupOld:
                    return "garden_popup_choose";
                case ChefTutorialStepId.ShowGoToGardenPopupNewbie:
                    return "show_menu_new_garden";
                // ShowVideo and None have no case, so looking them up lands here and throws
                // instead of returning a value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(id), id, null);
            }
        }
    }
}
