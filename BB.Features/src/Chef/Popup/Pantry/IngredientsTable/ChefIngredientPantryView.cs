/*
 * Shows one ingredient cell in the pantry table and sends its button clicks back to the bound view
 * model. The constructor finds the amount, rarity, image, trading, signature and exclusive-flag
 * indicators and the button under the root node. It also pulls the root's layers out as the scroll
 * item's views. SetData then pushes one ChefIngredientPantryViewModel into every indicator and
 * picks the amount and button states from the unlock flag and the amount. OnDispose releases the
 * extracted layers before the base disposal runs.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.Common.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefIngredientPantryView : UiControl, IDataView<ChefIngredientPantryViewModel>, IScrollItem
    {
        private readonly AmountIndicator _amount;
        private readonly AmountIndicator _amountGrey;
        private readonly ImageIndicator _ingredientImage;
        private readonly RarityIndicator _rarity;
        private readonly TradingIndicator _trading;
        private readonly IChefIngredientSignatureComponent _signatureComponent;
        private readonly FlagIndicator _exclusiveFlag;
        /// <summary>
        /// Handle returned by ExtractLayersForScrollItem; OnDispose disposes it to give the
        /// extracted layers back.
        /// </summary>
        private readonly IControlComponentHolder _amountNode;
        private readonly IReadOnlyList<AbstractNode> _layers;
        private readonly IDisposable _layersDisposable;

        /// <summary>
        /// Last model passed to SetData; the click handler forwards to it, so it stays null until
        /// the first SetData.
        /// </summary>
        private ChefIngredientPantryViewModel _model;
        private readonly AbstractButtonNode _button;

        public ChefIngredientPantryView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader loader,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory) : base(rootNode,
            contentManager)
        {
            _amount = new AmountIndicator(rootNode, "tf_1");
            _amountGrey = new AmountIndicator(rootNode, "tf_2");
            _rarity = new RarityIndicator(rootNode, "rarity");
            _ingredientImage = new ImageIndicator(rootNode, "ingredient_plc", loader);
            _trading = new TradingIndicator(rootNode, "tradable");
            _signatureComponent = signatureComponentFactory(rootNode);
            _exclusiveFlag = new FlagIndicator(rootNode, "exclusive");
            _amountNode = rootNode.FindByIdAndVerify<IControlComponentHolder>("amount");

            _button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("button_ingredients");
            _button.Clicked += OnButtonClicked;

            // The layers extracted here are what Views exposes, so the scroll container draws
            // these layers rather than the root as a whole.
            _layersDisposable = rootNode.ExtractLayersForScrollItem(out _layers);
        }

        public IReadOnlyList<GameComponent> Views
        {
            get { return _layers; }
        }

        public Monosyne.Size ItemSize => Content.BoundingRect.Size();

        public void SetData(ChefIngredientPantryViewModel model, int tag = 0)
        {
            _model = model;
            // Three states: a locked ingredient shows "lock" whatever its amount; an unlocked one
            // shows "default" when Amount is above zero and "grey" at zero. For example, unlocked
            // with Amount 0 gives "grey".
            _amountNode.ToState(
                model.IsUnlocked ? model.IngredientModel.Amount > 0 ? "default" : "grey" : "lock");

            _rarity.SetRarity(model.IngredientModel.Rarity);
            _ingredientImage.SetPath(model.ImagePath);
            // Both amount indicators always receive the same value; only the state chosen above
            // differs between cases.
            _amount.SetValue(model.IngredientModel.Amount);
            _amountGrey.SetValue(model.IngredientModel.Amount);
            _trading.SetTradable(model.IngredientModel.IsTradable);
            _signatureComponent.SetSignature(model.IngredientModel);
            _exclusiveFlag.SetVisible(model.IngredientModel.IsSpecial);

            // A locked ingredient's button both ignores input and shows the "locked" state, so a
            // locked cell cannot reach DoClick.
            _button.BlockEvents = !model.IsUnlocked;
            _button.ToState(model.IsUnlocked ? "up" : "locked");
        }

        protected override void OnDispose()
        {
            _layersDisposable.Dispose();
            base.OnDispose();
        }

        private void OnButtonClicked()
        {
            // The null-conditional guards a click that arrives before SetData has bound a model.
            _model?.DoClick();
        }
    }
}
