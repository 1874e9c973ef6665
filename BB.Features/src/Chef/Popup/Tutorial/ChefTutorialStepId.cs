/*
 * Lists the chef tutorial's steps; members take implicit sequential values, so inserting or
 * reordering a member renumbers every member after it.
 */
namespace BB.Features.Chef.Popup.Tutorial
{
    /// <summary>
    /// None is the zero value and means no step.
    /// </summary>
    internal enum ChefTutorialStepId
    {
        None,
        ShowVideo,
        ShowWelcomePopup,
        ShowMenuExplanation,
        CollectChest,
        DishReady,
        MakeDish,
        ShowRulesPopup,
        ShowIngredientsRulesPopup,
        ShowCategoriesAndSetsExplanation,
        ShowAskForIngredientExplanation,
        ShowIngredientPopupAskForIngredientExplanation,
        ShowGoToGardenPopupNewbie,
        ShowFinishPopupNewbie,
        ShowFinishPopupOld,
        ShowFeaturesAreaExplanation,
        ShowSpecialDishFeatureExplanation,
        ShowFeaturesAreaShortExplanation,
        ShowLeaderBoardFeatureExplanation,
        ShowGardenFeatureExplanation,
        ShowMissionsFeatureExplanation,
        SelectGardenSpot,
        PlantGardenSeed,
        WaterGarden,
        ShowSeedExplanation,
        ShowWateringExplanation,
        ShowFinishPopup,
        ShowGardenButton,
        ShowGardenIngredientsExplanation,
        /// <summary>
        /// ShowTiersButton has the highest value, 29: None is 0, ShowVideo is 1, and each later
        /// member adds one.
        /// </summary>
        ShowTiersButton
    }
}
