/*
 * One cell of the tooltip table. It looks up its indicators by id in the template root and fills
 * them from a PickedIngredientViewModel in SetData. It also exposes its layers, size and
 * horizontal position for scrolling. The tooltip component reads PositionX to compute scroll
 * progress.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.Tooltip
{
    internal class ChefTooltipPickedIngredientView : UiControl, IDataView<PickedIngredientViewModel>, IScrollItem
    {
        private readonly AmountIndicator _amount;
        private readonly ImageIndicator _ingredientImage;
        private readonly RarityIndicator _rarity;
        private readonly TradingIndicator _trading;
        private readonly IReadOnlyList<AbstractNode> _layers;
        private readonly IDisposable _layersDisposable;
        private readonly IChefIngredientSignatureComponent _signatureComponent;
        private readonly FlagIndicator _exclusiveFlag;

        public ChefTooltipPickedIngredientView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IRemoteResourceLoader loader, Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory) : base(rootNode, contentManager)
        {
            _amount = new AmountIndicator(rootNode, "tf_num");
            _rarity = new RarityIndicator(rootNode, "rarity");
            _ingredientImage = new ImageIndicator(rootNode, "ingredient_plc", loader);
            _trading = new TradingIndicator(rootNode, "tradable");
            // The signature component is built by the injected factory on the same root, so each
            // cell gets its own instance.
            _signatureComponent = signatureComponentFactory.Invoke(rootNode);
            _exclusiveFlag = new FlagIndicator(rootNode, "exclusive");
            // Splits the root into scroll layers exposed through Views. The returned handle is
            // kept and released in OnDispose.
            _layersDisposable = rootNode.ExtractLayersForScrollItem(out _layers);
        }

        public IReadOnlyList<GameComponent> Views => _layers;
        public Size ItemSize => Content.BoundingRect.Size();
        /// <summary>
        /// Position in content coordinates. The tooltip component subtracts the scroll offset from
        /// it.
        /// </summary>
        public float PositionX => Content.TransformModel.PositionX;

        /// <summary>
        /// Cells are reused while scrolling, so every call overwrites every indicator to avoid
        /// stale values. The tag is not used.
        /// </summary>
        public void SetData(PickedIngredientViewModel model, int tag = 0)
        {
            IngredientModel ingredient = model.PickedIngredient.Ingredient;
            _rarity.SetRarity(ingredient.Rarity);
            _ingredientImage.SetPath(model.ImagePath);
            _amount.SetValue(model.PickedIngredient.PickedAmount);
            _trading.SetTradable(ingredient.IsTradable);
            _signatureComponent.SetSignature(ingredient);
            _exclusiveFlag.SetVisible(ingredient.IsSpecial);
        }

        /// <summary>
        /// Releases the layer handle before the base control cleans up.
        /// </summary>
        protected override void OnDispose()
        {
            _layersDisposable.Dispose();
            base.OnDispose();
        }
    }
}
