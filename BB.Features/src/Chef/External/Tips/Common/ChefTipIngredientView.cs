/*
 * Fills an ingredient card from a view model that pairs a missing ingredient model with an image
 * path. The constructor finds the signature state holder and wraps named nodes in indicator
 * objects, each bound to one node id; WithViewModel then pushes each model field into its
 * indicator. The image indicator is given the remote resource loader passed to the constructor,
 * and the exclusive flag indicator switches between its "visible" and "invisible" states.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.External.Tips.Models;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    /// <summary>
    /// Ingredient card showing what is still missing for a dish.
    /// </summary>
    internal class ChefTipIngredientView : UiControl, IChefTipIngredientView
    {
        private readonly IControlComponentHolder _signatureStateHolder;
        private readonly AmountIndicator _amount;
        private readonly RarityIndicator _rarity;
        private readonly TradingIndicator _trading;
        private readonly ImageIndicator _image;
        private readonly FlagIndicator _exclusive;
        public ChefTipIngredientView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader)
            : base(rootNode, contentManager)
        {
            _signatureStateHolder = rootNode.FindById<IControlComponentHolder>("signature");
            _amount = new AmountIndicator(rootNode, "tf_amount");
            _rarity = new RarityIndicator(rootNode, "stars");
            _trading = new TradingIndicator(rootNode, "tradable");
            _image = new ImageIndicator(rootNode, "ingredient_ph", loader);
            _exclusive = new FlagIndicator(rootNode, "exclusive", "visible", "invisible");
        }

        /// <summary>
        /// Virtual, so a subclass can override it; it returns nothing, unlike the chainable
        /// WithViewModel of the dish view.
        /// </summary>
        public virtual void WithViewModel(ChefTipIngredientViewModel model)
        {
            // ToStateSafe is used here, unlike elsewhere, because the signature state comes from
            // the model and may name a state this node lacks.
            _signatureStateHolder.ToStateSafe(model.MissingIngredient.SignatureState);
            
            // The signature state above already reads MissingIngredient directly, so a view model
            // with a null missing ingredient throws before any indicator is set.
            var missingIngredient = model.MissingIngredient;
            _amount.SetValue(missingIngredient.MissingAmount);
            _rarity.SetRarity(missingIngredient.Rarity);
            _trading.SetTradable(missingIngredient.IsTradable);
            _image.SetPath(model.ImagePath);
            // The exclusive flag follows the ingredient's IsSpecial value.
            _exclusive.SetVisible(missingIngredient.IsSpecial);
        }
    }
    
    /// <summary>
    /// An immutable pair handed to WithViewModel: both fields are readonly and set only by the
    /// constructor.
    /// </summary>
    public class ChefTipIngredientViewModel
    {
        public readonly ChefTipMissingIngredientModel MissingIngredient;
        public readonly string ImagePath;

        public ChefTipIngredientViewModel(ChefTipMissingIngredientModel missingIngredient, string imagePath)
        {
            MissingIngredient = missingIngredient;
            ImagePath = imagePath;
        }
    }
}
