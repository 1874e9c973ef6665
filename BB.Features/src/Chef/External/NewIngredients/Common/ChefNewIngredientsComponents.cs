/*
 * Component contracts that create ingredient templates from a path and a count, show or hide a
 * list of collected ingredients, and play template animations. The one-screen variant adds an
 * initial show for chest ingredients, a fast mode and a position distribution given as jagged
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.NewIngredients.Common {
	internal interface IChefNewIngredientsComponent : IDisposable {
		void CreateIngredientTemplates(string templatePath, int count);
		Task ShowAsync(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients, CancellationToken fastModeToken = default);
		Task HideAsync();
        void PlayTemplateAnimations();
        Task PlayTemplateAnimationsAsync();
	}

	internal interface IChefNewIngredientsOneScreenComponent : IChefNewIngredientsComponent {
		Task ShowInitialAsync(IReadOnlyList<ChefIngredientCollectedViewModel> chestIngredients);
		void ToFastMode();
		void SetPositionsDistribution(int[][] distribution);
	}
}
