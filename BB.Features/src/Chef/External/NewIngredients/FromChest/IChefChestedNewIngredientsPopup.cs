/*
 * Chested variant of the new-ingredients popup. It adds skip, skip-appeared, ingredient-click and
 * summary-shown events, creates chest views from paths and summary templates, and is set up from a
 * model with an optional config. It returns a disposable from ShowIngredientsSummaryOverlay.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chef.External.NewIngredients.Common;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
	internal interface IChefChestedNewIngredientsPopup : IChefNewIngredientsPopupBase {
		event Action SkipClicked;
		event Action SkipAppeared;
		event Action<ChefPickedIngredientModel> IngredientClicked;
		event Action SummaryShown;
		
		void CreateChestViews(IEnumerable<string> paths);
		void CreateIngredientsSummaryTemplates(string summaryIngredientsTemplatePath, int summaryIngredientsCount);
		void Setup(ChefNewIngredientsFromChestPopupModel model, ChefChestedNewIngredientsPopupConfig config = null);

		IDisposable ShowIngredientsSummaryOverlay();
	}
}
