/*
 * Displays one ingredient of a dish in the main menu. The constructor finds child nodes by id and
 * wraps them in indicators plus a signature component. SetData copies onto them the owned amount,
 * the amount needed to cook, rarity, tradability, image, new flag and signature, then switches the
 * amount holder to one of three states.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients
{
    internal class ChefMainMenuDishIngredientView : UiControl, IChefMainMenuDishIngredientView
    {
        private readonly IChefIngredientSignatureComponent _signatureComponent;
        private readonly IControlComponentHolder _amount;
        private readonly RarityIndicator _rarity;
        private readonly AmountIndicator _amountText;
        private readonly AmountIndicator _amountToCookText;
        private readonly TradingIndicator _trading;
        private readonly FlagIndicator _newFlag;
        private readonly ImageIndicator _image;

        public ChefMainMenuDishIngredientView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader loader,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory
        ) : base(rootNode, contentManager)
        {
            // This holder only switches states; the two amount texts below show the numbers.
            _amount = rootNode.FindById<IControlComponentHolder>("amount");
            _amountText = new AmountIndicator(rootNode, "tf_1");
            _amountToCookText = new AmountIndicator(rootNode, "tf_2");
            _image = new ImageIndicator(rootNode, "ingredient_plc", loader);
            _rarity = new RarityIndicator(rootNode, "rarity");
            _trading = new TradingIndicator(rootNode, "tradable");
            _newFlag = new FlagIndicator(rootNode, "new_info");
            
            _signatureComponent = signatureComponentFactory(rootNode);
        }

        public void SetData(ChefIngredientKitchenViewModel model)
        {
            var amount = model.DishIngredient.Ingredient.Amount;
            var amountToCook = model.DishIngredient.AmountToCook;
            
            _amountText.SetValue(amount);
            _amountToCookText.SetValue(amountToCook);
            _rarity.SetRarity(model.DishIngredient.Ingredient.Rarity);
            _trading.SetTradable(model.DishIngredient.Ingredient.IsTradable);
            _image.SetPath(model.ImagePath);
            _newFlag.SetVisible(model.DishIngredient.Ingredient.IsNew);
            _signatureComponent.SetSignature(model.DishIngredient.Ingredient);
            
            // The state is chosen from the lock flag and both amounts, and is set after the
            // indicators are filled.
            _amount.ToState(GetState(model.IsLocked, amount, amountToCook));
        }

        public IDisposable ExtractLayers(ContainerNode destination, ContainerNode placeholder)
        {
            // Moves the root node's layers into destination, using placeholder; the caller keeps
            // the returned IDisposable.
            return _rootNode.ExtractLayersTo(destination, placeholder);
        }

        /// <summary>
        /// Locked wins over any amounts. Otherwise owned below needed gives "default" and enough
        /// gives "show": amount 3 with amountToCook 5 gives "default", and 5 with 5 gives "show".
        /// </summary>
        private static string GetState(bool isLocked, long amount, int amountToCook)
        {
            if (isLocked)
            {
                return "locked";
            }
            if (amount < amountToCook)
            {
                return "default";
            }
            return "show";
        }
    }
}
