/*
 * Not-from-chest new-ingredients popup that adds setup from a ChefNewIngredientsPopupModel.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.External.NewIngredients.Common;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.NotFromChest {
	internal interface IChefNewIngredientsPopup : IChefNewIngredientsPopupBase {
		void Setup(ChefNewIngredientsPopupModel popupModel);
	}
}
