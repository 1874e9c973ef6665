/*
 * Fills one ingredient tile from a PickedIngredientViewModel: the expired state and count, rarity,
 * image, tradability, signature and exclusive flag. The constructor finds every child by id on the
 * root node and keeps the layers that ExtractLayersForScrollItem pulls out. SetPositionX, Show and
 * Hide then act on all of those layers alike, so they stay aligned and share one visibility.
 * OnDispose releases the layer handle before the base disposal runs.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    /// <summary>
    /// A single ingredient tile. Its nodes are pulled out as separate layers so the scroll table
    /// can move and hide them together.
    /// </summary>
    internal class GoldenPantryConfirmPicksIngredientView : UiControl, IGoldenPantryConfirmPicksIngredientView
    {
        private readonly ImageIndicator _ingredientImage;
        private readonly RarityIndicator _rarity;
        private readonly TradingIndicator _trading;
        private readonly IChefIngredientSignatureComponent _signatureComponent;

        /// <summary>
        /// Text node "tf_num". It shows the picked amount, or "0" when the ingredient is expired.
        /// </summary>
        private readonly AbstractTextRendererNode _picksCount;
        /// <summary>
        /// The "btn_sticker" holder. SetData switches it between the "expired" and "no_expired"
        /// states.
        /// </summary>
        private readonly IControlComponentHolder _expiredStates;

        /// <summary>
        /// Toggled between its "visible" and "invisible" states, and shown only for ingredients
        /// marked IsSpecial.
        /// </summary>
        private readonly FlagIndicator _exclusiveFlag;

        /// <summary>
        /// Filled through the out parameter in the constructor and never replaced afterwards.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _layers;
        private readonly IDisposable _layersDisposable;

        public IReadOnlyList<GameComponent> Views => _layers;
        /// <summary>
        /// Read from the current bounding rect of Content on each access, so it follows any later
        /// layout change.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        /// <summary>
        /// The root node must contain the ids "rarity", "ingredient_plc", "tradable", "tf_num",
        /// "btn_sticker", "exclusive" and "button_ingredients". The signature factory gets the same
        /// root to build its own component.
        /// </summary>
        public GoldenPantryConfirmPicksIngredientView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager, 
            IRemoteResourceLoader loader,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory)
            : base(rootNode, contentManager)
        {
            _rarity = new RarityIndicator(rootNode, "rarity");
            _ingredientImage = new ImageIndicator(rootNode, "ingredient_plc", loader);
            _trading = new TradingIndicator(rootNode, "tradable");
            _picksCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_num");
            _signatureComponent = signatureComponentFactory(rootNode);
            _expiredStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_sticker");
            
            _exclusiveFlag = new FlagIndicator(rootNode, "exclusive", "visible", "invisible"); 

            // Stops the tile's button from passing its events on.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("button_ingredients").BlockEvents = true;
            // The returned handle owns the extracted layers and is disposed in OnDispose.
            _layersDisposable =  rootNode.ExtractLayersForScrollItem(out _layers);
        }

        /// <summary>
        /// An expired ingredient always shows a count of 0, whatever amount was picked.
        /// </summary>
        public void SetData(PickedIngredientViewModel model, int tag = 0)
        {
            // The expiry check decides both the sticker state and the count shown, so the two
            // always agree.
            if (model.PickedIngredient.Ingredient.IsExpired)
            {
                _expiredStates.ToState("expired");
                _picksCount.SetText("0");
            }
            else
            {
                _expiredStates.ToState("no_expired");
                // For example, a PickedAmount of 3 shows "3".
                _picksCount.SetText(model.PickedIngredient.PickedAmount.ToString());
            }
            _rarity.SetRarity(model.PickedIngredient.Ingredient.Rarity);
            _ingredientImage.SetPath(model.ImagePath);
            _trading.SetTradable(model.PickedIngredient.Ingredient.IsTradable);
            _signatureComponent.SetSignature(model.PickedIngredient.Ingredient);

            _exclusiveFlag.SetVisible(model.PickedIngredient.Ingredient.IsSpecial);
        }

        public void SetPositionX(int positionX)
        {
            // Only the X position changes and Y keeps its value. Every layer gets the same X, so
            // they move as one tile.
            _layers.ForEach(n => n.TransformModel.PositionX = positionX);
        }

        public void Show()
        {
            _layers.ForEach(n => n.Hidden = false);
        }

        public void Hide()
        {
            _layers.ForEach(n => n.Hidden = true);
        }

        protected override void OnDispose()
        {
            // Releases the extracted layers before the base control disposes.
            _layersDisposable.Dispose();
            base.OnDispose();
        }
    }
}
