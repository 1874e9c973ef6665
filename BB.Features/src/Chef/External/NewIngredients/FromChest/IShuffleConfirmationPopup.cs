/*
 * Shuffle confirmation popup that completes with a bool and is filled from a shuffles model.
 */
using BB.Assets;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
	internal interface IShuffleConfirmationPopup : IContentViewWithResult<bool>, IShowablePopup, IHidablePopup {
		void SetData(ChefIngredientShufflesModel shufflesModel);
	}
}
