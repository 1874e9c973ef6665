/*
 * Shows one ingredient slot of a dish: the amount owned, the amount the dish needs, rarity,
 * tradability, signature, exclusive flag, lock and tutorial highlight. SetData stores the needed
 * amount and the lock flag, then refreshes the owned amount through UpdateAmount, which picks the
 * amount state from those stored values. UpdateAmountWithAnimationAsync counts the shown amount
 * toward a new value between two cooking animation steps. The view also exposes its extracted
 * layers and its size so it can serve as a scroll item, and it releases those layers on dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.Main.Menu.Kitchen.Item;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal class ChefIngredientKitchenView
        : UiControl
        , IChefIngredientKitchenView
    {
        private readonly ButtonNode _buttonNode;
        private readonly IControlComponentHolder _amountStates;
        private readonly IControlComponentHolder _tutorialHighlightStates;
        private readonly RarityIndicator _rarity;
        private readonly AmountIndicator _amountText;
        private readonly AmountIndicator _amountToCookText;
        private readonly TradingIndicator _trading;
        private readonly ImageIndicator _image;
        private readonly IChefIngredientSignatureComponent _signatureComponent;
        private readonly FlagIndicator _exclusiveFlag;
        private readonly IControlComponentHolder _lockStates;
        private readonly IReadOnlyList<AbstractNode> _layers;
        private readonly IDisposable _layersDisposable;
        /// <summary>
        /// Read once from the button's "anim_cooking_duration" state and used as the length of the
        /// amount count.
        /// </summary>
        private readonly float _animationDurationMs;
        
        /// <summary>
        /// The last amount shown, which becomes the start value of the next animated update.
        /// </summary>
        private long _currentAmount;
        /// <summary>
        /// This and _isLocked come from the last SetData. UpdateAmount reads both, including during
        /// UpdateAmountWithAnimationAsync, which does not refresh them from its own model.
        /// </summary>
        private long _amountToCook;
        private bool _isLocked;

        public ChefIngredientKitchenView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader loader,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory) :
            base(rootNode, contentManager)
        {
            _buttonNode = rootNode.FindById<ButtonNode>("button_ingredients");
            _amountStates = rootNode.FindById<IControlComponentHolder>("amount");
            _tutorialHighlightStates = rootNode.FindById<IControlComponentHolder>("tutorial_highlight");
            _amountText = new AmountIndicator(rootNode, "tf_1");
            _amountToCookText = new AmountIndicator(rootNode, "tf_2");
            _image = new ImageIndicator(rootNode, "ingredient_plc", loader);
            _rarity = new RarityIndicator(rootNode, "rarity");
            _trading = new TradingIndicator(rootNode, "tradable");
            _signatureComponent = signatureComponentFactory(rootNode);
            _exclusiveFlag = new FlagIndicator(rootNode, "exclusive");
            _lockStates = rootNode.FindById<IControlComponentHolder>("ingredient_lock");
            FlyFromNode = rootNode.FindById("ingredient_plc_fly");

            _animationDurationMs = ((IControlComponentHolder) _buttonNode).FindStateDuration("anim_cooking_duration");

            // The layers found under the root node come back through _layers and are exposed as
            // Views. The returned handle is kept until OnDispose releases it.
            _layersDisposable = rootNode.ExtractLayersForScrollItem(out _layers);
        }
        
        /// <inheritdoc />
        public IReadOnlyList<GameComponent> Views => _layers;

        /// <inheritdoc />
        public Monosyne.Size ItemSize => Content.BoundingRect.Size();

        /// <inheritdoc />
        public AbstractNode FlyFromNode { get; }

        /// <inheritdoc />
        public void SetData(ChefIngredientKitchenViewModel model, int tag = 0)
        {
            
            // The needed amount and the lock flag must be stored before UpdateAmount runs, because
            // it chooses the amount state from them.
            _amountToCook = model.DishIngredient.AmountToCook;
            _isLocked = model.IsLocked;

            UpdateAmount(model.DishIngredient.Ingredient.Amount);
            
            _amountToCookText.SetValue(_amountToCook);
            _rarity.SetRarity(model.DishIngredient.Ingredient.Rarity);
            _trading.SetTradable(model.DishIngredient.Ingredient.IsTradable);
            _image.SetPath(model.ImagePath);
            _signatureComponent.SetSignature(model.DishIngredient.Ingredient);
            _exclusiveFlag.SetVisible(model.DishIngredient.Ingredient.IsSpecial);
            
            // Locked shows "on" and unlocked shows "off". This is separate from the amount state,
            // which also reports "locked".
            _lockStates.ToState(_isLocked
                ? "on"
                : "off");
        }

        /// <inheritdoc />
        public async Task UpdateAmountWithAnimationAsync(ChefIngredientKitchenViewModel ingredient)
        {
            long newAmount = ingredient.DishIngredient.Ingredient.Amount;
            
            // The animator gets the stored duration, the amount now shown as the start, the new
            // amount as the end and UpdateAmount as the step callback, so each step updates the
            // text and the amount state.
            var animator = new Animator(_buttonNode.FramePulse);
            animator.LinearDiscreteInterpolation(_animationDurationMs, _currentAmount, newAmount, UpdateAmount);

            // The order is fixed: cooking step 1 finishes before the amount starts changing, and
            // step 2 plays only after the count is done.
            await RunCookAnimationAsync(1);
            await animator.AnimateAsync();
            await RunCookAnimationAsync(2);
        }

        /// <inheritdoc />
        public Task ShowAsync()
        {
            return _buttonNode.ToStateAsync("show");
        }

        /// <inheritdoc />
        public Task HideAsync(int order)
        {
            return _buttonNode.ToStateAsync($"hide_{order}");
        }

        /// <inheritdoc />
        public Task SwitchOnAsync(int order)
        {
            return _buttonNode.ToStateAsync($"switch_on_{order}");
        }

        /// <inheritdoc />
        public Task SwitchOffAsync(int order)
        {
            return _buttonNode.ToStateAsync($"switch_off_{order}");
        }

        /// <inheritdoc />
        public void TurnOnTutorialHighlight()
        {
            _tutorialHighlightStates.ToState("on");
        }

        /// <inheritdoc />
        public void TurnOffTutorialHighlight()
        {
            _tutorialHighlightStates.ToState("off");
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // Releases the layers extracted in the constructor, then lets the base control
            // dispose.
            _layersDisposable.Dispose();
            base.OnDispose();
        }

        private Task RunCookAnimationAsync(int step)
        {
            return _buttonNode.ToStateAsync($"anim_cooking_{step}");
        }

        /// <summary>
        /// Sets the shown amount and picks the amount state. Locked always wins; otherwise the
        /// state is "ready" when the amount reaches the needed amount, else "default". With 5
        /// needed, 4 gives "default" and 5 or more gives "ready".
        /// </summary>
        private void UpdateAmount(long amount)
        {
            _currentAmount = amount;
            _amountText.SetValue(_currentAmount);
                       
            _amountStates.ToState(_isLocked
                ? "locked"
                : _currentAmount >= _amountToCook ? "ready" : "default");
        }
    }
}
