/*
 * Binds one ingredient slot of a pantry shelf to its view model and forwards button clicks to that
 * model. The constructor looks up the rarity, image, tradable, signature, exclusive-flag, sticker
 * and button nodes under the template root and subscribes to the button's click. It also extracts
 * the root's layers so the owning shelf can add them to its own container, move them horizontally
 * and show or hide them. SetData copies the model's ingredient fields into those parts and picks
 * the sticker and button states. Tutorial code can switch the button into its tutorial states or
 * call RaiseClick, which takes the same path as a real click.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ContainerNodeExtensions = BB.UI.ModelView.ContainerNodeExtensions;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal class ChefGoldenPantryIngredientView : UiControl, IGoldenPantryTutorialIngredientView
    {
        private const string ExpirateStateName = "expired";
        private const string NonExpirateStateName = "no_expired";
        private const string ButtonUpStateName = "up";
        private const string ButtonLockedStateName = "locked";
        private const string TutorialShowStateName = "tutorial_show";
        private const string TutorialHideStateName = "tutorial_hide";

        private readonly ImageIndicator _ingredientImage;
        private readonly RarityIndicator _rarity;
        private readonly TradingIndicator _trading;
        private readonly IChefIngredientSignatureComponent _signatureComponent;
        private readonly FlagIndicator _exclusiveFlag;
        private readonly IControlComponentHolder _expiredStates;
        private readonly IControlComponentHolder _buttonStates;
        /// <summary>
        /// Layers taken out of the template root by ExtractLayersForScrollItem; the shelf view
        /// parents them and every positioning and visibility call acts on all of them.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _layers;
        /// <summary>
        /// Returned by the layer extraction and released in OnDispose.
        /// </summary>
        private readonly IDisposable _layersDisposable;
        /// <summary>
        /// Last model passed to SetData; it stays null until then, which RaiseClick allows for.
        /// </summary>
        private ChefGoldenPantryIngredientViewModel _model;

        public ChefGoldenPantryIngredientView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader loader,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory)
            : base(rootNode, contentManager)
        {
            _rarity = new RarityIndicator(rootNode, "rarity");
            _ingredientImage = new ImageIndicator(rootNode, "ingredient_plc", loader);
            _trading = new TradingIndicator(rootNode, "tradable");
            _signatureComponent = signatureComponentFactory(rootNode);
            _exclusiveFlag = new FlagIndicator(rootNode, "exclusive", "visible", "invisible");
            TutorialTooltipPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("tutorial_tooltip_2_plc");
            _expiredStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_sticker");
            var buttonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("button_ingredients");
            _buttonStates = buttonNode;
            buttonNode.Clicked += OnButtonClicked;
            // The extraction's handle is kept so OnDispose can release it before the base
            // disposal.
            _layersDisposable = rootNode.ExtractLayersForScrollItem(out _layers);
        }

        /// <summary>
        /// Exposes the extracted layers; ChefGoldenPantryShelfView adds each one to its shelf
        /// container and removes it again on dispose.
        /// </summary>
        public IReadOnlyList<GameComponent> Views => _layers;
        public AbstractNode TutorialTooltipPlaceholder { get; }

        public void SetData(ChefGoldenPantryIngredientViewModel model)
        {
            _model = model;
            
            // The button state is set only in the non-expired branch; an expired ingredient
            // changes just the sticker state.
            if (model.IngredientModel.IsExpired)
            {
                _expiredStates.ToState(ExpirateStateName);
            }
            else
            {
                _expiredStates.ToState(NonExpirateStateName);
                // IsClickable is read each time SetData runs, so the model must be re-bound for a
                // change to it to show.
                _buttonStates.ToState(model.IsClickable ? ButtonUpStateName : ButtonLockedStateName);
            }

            _rarity.SetRarity(model.IngredientModel.Rarity);
            _ingredientImage.SetPath(model.ImagePath);
            _trading.SetTradable(model.IngredientModel.IsTradable);
            _signatureComponent.SetSignature(model.IngredientModel);
            _exclusiveFlag.SetVisible(model.IngredientModel.IsSpecial);
        }

        public Task ShowInTutorialAsync()
        {
            // Tutorial states go through the button's state holder, the same one SetData puts into
            // up or locked.
            return _buttonStates.ToStateAsync(TutorialShowStateName);
        }

        public Task HideInTutorialAsync()
        {
            return _buttonStates.ToStateAsync(TutorialHideStateName);
        }

        public void RaiseClick()
        {
            // Before the first SetData there is no model, so a click does nothing.
            _model?.DoClick();
        }

        public void SetPositionX(int positionX)
        {
            // All layers get the same X, so they move together as one cell; the shelf passes slot
            // width times slot index.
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
            // The layer handle is released before the base control disposes.
            _layersDisposable.Dispose();
            base.OnDispose();
        }

        private void OnButtonClicked()
        {
            // Real clicks and tutorial-driven clicks share RaiseClick, so both reach the model the
            // same way.
            RaiseClick();
        }
    }
}
