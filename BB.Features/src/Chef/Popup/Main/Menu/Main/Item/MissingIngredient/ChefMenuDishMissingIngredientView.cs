/*
 * Shows one missing ingredient. The constructor wraps the amount text, rarity, tradable mark and
 * image placeholder nodes in indicators and builds a signature component from the root. SetData
 * fills them from a ChefMainMenuDishMissingIngredientViewModel.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.Common.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient
{
    internal class ChefMenuDishMissingIngredientView: UiControl, IChefMenuDishMissingIngredientView
    {
        private readonly AmountIndicator _amount;
        private readonly RarityIndicator _rarity;
        private readonly TradingIndicator _trading;
        private readonly ImageIndicator _image;
        private readonly IChefIngredientSignatureComponent _signatureComponent;

        public ChefMenuDishMissingIngredientView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader loader,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory
        ) : base(rootNode, contentManager)
        {
            _amount = new AmountIndicator(rootNode, "tf_amount");
            _rarity = new RarityIndicator(rootNode, "rarity");
            _trading = new TradingIndicator(rootNode, "tradable");
            _image = new ImageIndicator(rootNode, "ingredient_ph", loader);
            _signatureComponent = signatureComponentFactory(rootNode);
        }

        public void SetData(ChefMainMenuDishMissingIngredientViewModel model)
        {
            // The number shown is the missing amount, not the owned amount that the dish
            // ingredient view shows.
            _amount.SetValue(model.MissingAmount);
            _rarity.SetRarity(model.Ingredient.Rarity);
            _trading.SetTradable(model.Ingredient.IsTradable);
            _image.SetPath(model.IngredientImagePath);
            _signatureComponent.SetSignature(model.Ingredient);
        }
    }
}
