/*
 * Fills the ingredient summary of a row from one view model in SetData: new label, amount and its
 * color state, rarity, image, upper-cased name and exclusive flag. The indicators are bound to
 * child nodes once in the constructor and reused for every SetData call.
 */
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoComponent : IChefIngredientInfoComponent
	{
		private readonly IControlComponentHolder _newLabelStates;
		private readonly IControlComponentHolder _amountStates;
		private readonly AmountIndicator _amount;
		private readonly RarityIndicator _rarity;
		private readonly ImageIndicator _image;
		private readonly TextIndicator _ingredientName;
		private readonly FlagIndicator _exclusiveFlag;

		public ChefIngredientInfoComponent(AbstractNode rootNode, IRemoteResourceLoader remoteResourceLoader)
		{
			_newLabelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_info");
			_amountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("amount");
			_amount = new AmountIndicator(rootNode, "tf_amount");
			_rarity = new RarityIndicator(rootNode, "rarity");
			_image = new ImageIndicator(rootNode, "ingr_plc", remoteResourceLoader);
			_ingredientName = new TextIndicator(rootNode, "tf_ingredient");
			_exclusiveFlag = new FlagIndicator(rootNode, "exclusive");
		}

		public void SetData(ChefIngredientInfoPopupItemViewModel model)
		{
			var ingredientModel = model.IngredientModel;

			// IsNew selects "show" and anything else "default", so a reused row clears a label
			// left by an earlier model.
			_newLabelStates.ToState(ingredientModel.IsNew ? "show" : "default");

			// A zero amount uses the "gray" state and any other value "brown", so 0 gives gray and
			// 3 gives brown; the number itself is still set either way.
			_amountStates.ToState(ingredientModel.Amount == 0 ? "gray" : "brown");
			_amount.SetValue(ingredientModel.Amount);
			
			_rarity.SetRarity(ingredientModel.Rarity);
			
			_image.SetPath(model.ImagePath);
			
			_ingredientName.SetText(ingredientModel.Name.ToUpper());
			
			_exclusiveFlag.SetVisible(ingredientModel.IsSpecial);
		}
	}
}
