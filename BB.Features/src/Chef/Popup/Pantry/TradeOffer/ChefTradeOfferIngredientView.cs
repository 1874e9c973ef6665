/*
 * Shows one ingredient inside the trade offer. The constructor binds indicator helpers and text or
 * state nodes found by id under the root. Setup then copies a view model into them: image path,
 * tradable flag, offered amount, rarity, signature state, and the ingredient's own amount as text.
 * Touch handling uses a predicate that callers can replace.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal class ChefTradeOfferIngredientView : UiControl, IChefTradeOfferIngredientView
    {
        private readonly ImageIndicator _image;
        private readonly TradingIndicator _trading;
        private readonly AmountIndicator _amount;
        private readonly RarityIndicator _rarity;
        private readonly IControlComponentHolder _signatureStates;
        private readonly AbstractTextRendererNode _actualAmount;
        
        /// <summary>
        /// The default predicate allows touches at every point until a caller assigns another one.
        /// </summary>
        private Func<Point, bool> _isTouchAllowedFunc = _ => true;

        public ChefTradeOfferIngredientView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader) :
            base(rootNode, contentManager)
        {
            _image = new ImageIndicator(rootNode, "ingredient_ph", remoteResourceLoader);
            _trading = new TradingIndicator(rootNode, "tradable");
            _amount = new AmountIndicator(rootNode, "tf_ingredient_for_trade");
            _rarity = new RarityIndicator(rootNode, "stars");
            _signatureStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("signature");
            _actualAmount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_actual_ingredient_amount");
        }

        public Func<Point, bool> IsTouchAllowedFunc
        {
            // The getter returns a wrapper that reads the field when it is called, so a predicate
            // obtained earlier still follows later assignments.
            get => point => _isTouchAllowedFunc(point);
            set => _isTouchAllowedFunc = value;
        }

        public void Setup(ChefTradeOfferIngredientViewModel viewModel)
        {
            var ingredient = viewModel.TradeOfferIngredient;
            _image.SetPath(viewModel.IngredientImagePath);
            _trading.SetTradable(ingredient.Ingredient.IsTradable);
            // Two different amounts are shown. The amount on the trade offer entry goes to the
            // amount indicator, while the ingredient's own Amount is written as plain text below.
            _amount.SetValue(ingredient.Amount);
            _rarity.SetRarity(ingredient.Ingredient.Rarity);
            _signatureStates.ToStateSafe(ingredient.Ingredient.SignatureState);
            _actualAmount.SetText(ingredient.Ingredient.Amount.ToString());
        }
    }
}
