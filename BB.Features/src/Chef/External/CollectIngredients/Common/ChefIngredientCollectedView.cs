/*
 * Binds one collected ingredient's view model to a scene node and keeps the node in step with it.
 * Setup subscribes to the view model, fills every indicator from its current model, and resets the
 * appearance and shuffle states. Afterwards, a replaced model triggers a shuffle animation that
 * swaps the contents midway, and availability changes animate the shuffle controls. A shuffle
 * button click is reported through IngredientClicked, and rarity or exclusive animations play only
 * for the top rarities or for special items.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Utils;
using Facebook.Common;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal class ChefIngredientCollectedView : UiControl, IChefIngredientCollectedView
    {
        private const string RarityStateAnimatedFormat = "set_{0}_anim";
        private const string SpecialStateAnimated = "visible_anim";
        private const string RarityNodeId = "stars";
        private const string ExclusiveNodeId = "exclusive";

        private readonly RarityIndicator _rarity;
        private readonly TradingIndicator _trading;
        private readonly IControlComponentHolder _rarityStates;
        private readonly FlagIndicator _exclusive;
        private readonly FlagIndicator _new;
        private readonly FlagIndicator _keep;
        private readonly IControlComponentHolder _signatureStates;
        private readonly IControlComponentHolder _exclusiveStates;
        private readonly AbstractButtonNode _shuffleButton;
        private readonly IControlComponentHolder _shuffleAnimationStates;
        private readonly IControlComponentHolder _actualAmountTooltipStates;
        private readonly AbstractTextRendererNode _actualAmountText;
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<ChefPickedIngredientModel> IngredientClicked = a => { };
        protected readonly IControlComponentHolder AppearanceControl;
        protected readonly AmountIndicator Amount;
        protected readonly ImageIndicatorObservable Image;
        protected ChefIngredientCollectedViewModel ViewModel;
        /// <summary>
        /// Only HideAsync reads this: a view that is not active skips the hide animation and
        /// finishes at once.
        /// </summary>
        public bool Active { private get; set; }

        public ChefIngredientCollectedView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            Amount = new AmountIndicator(rootNode, "tf_amount", 0);
            _rarity = new RarityIndicator(rootNode, RarityNodeId);
            _trading = new TradingIndicator(rootNode, "tradable");
            Image = new ImageIndicatorObservable(rootNode, "ingredient_ph", remoteResourceLoader);
            _exclusive = new FlagIndicator(rootNode, ExclusiveNodeId, "visible", "invisible");
            _new = new FlagIndicator(rootNode, "new_info", "visible", "invisible");
            _keep = new FlagIndicator(rootNode, "keep_badge", "visible", "invisible");
            _signatureStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("signature");
            _rarityStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>(RarityNodeId);
            _exclusiveStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>(ExclusiveNodeId);
            AppearanceControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("ingredient");
            // The shuffle button, the shuffle arrows and the pantry tooltip are optional in the
            // layout and may be null; the amount text is looked up only when the tooltip exists.
            _shuffleButton = _rootNode.FindById<AbstractButtonNode>("btn_shuffle");
            _shuffleAnimationStates = _rootNode.FindById<IControlComponentHolder>("shuffle_arrows");
            _actualAmountTooltipStates = _rootNode.FindById<IControlComponentHolder>("actual_amount");
            if (_shuffleButton != null)
            {
                _shuffleButton.Clicked += OnShuffleButtonClicked;
            }

            if (_actualAmountTooltipStates != null)
            {
                _actualAmountText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_actual_ingredient_amount");
            }
        }

        /// <summary>
        /// Setup may be called again with a new view model; the previous view model's handlers are
        /// removed first so it no longer drives this view.
        /// </summary>
        public virtual void Setup(ChefIngredientCollectedViewModel viewModel)
        {
            if (ViewModel != null)
            {
                ViewModel.IngredientModelUpdated -= OnIngredientModelUpdated;
                ViewModel.ShuffleAvailabilityChanged -= OnShuffleAvailabilityChanged;
            }

            ViewModel = viewModel;
            ViewModel.IngredientModelUpdated += OnIngredientModelUpdated;
            ViewModel.ShuffleAvailabilityChanged += OnShuffleAvailabilityChanged;

            UpdateIngredient();

            AppearanceControl.ToState("default");
            // The initial shuffle state is applied without animation, so an unavailable shuffle
            // jumps straight to the static hidden state.
            UpdateShuffleStates(ViewModel.Model.ShuffleAvailable, false);
        }

        public virtual void PlayAnimations(RewardRarity rarity, bool isSpecial)
        {
            if (CheckIfShouldPlayRarityAnimation(rarity))
            {
                // The state name is built from the enum's numeric value; for example, a rarity
                // whose value is 4 selects set_4_anim.
                _rarityStates.ToState(string.Format(RarityStateAnimatedFormat, (int)rarity));
            }

            if (isSpecial)
            {
                _exclusiveStates.ToState(SpecialStateAnimated);
            }
        }

        /// <summary>
        /// Collects only the animations that apply and waits for all of them; when neither applies,
        /// WhenAll over the empty list completes at once.
        /// </summary>
        public virtual Task PlayAnimationsAsync(RewardRarity rarity, bool isSpecial)
        {
            var list = new List<Task>();
            if (CheckIfShouldPlayRarityAnimation(rarity))
            {
                list.Add(_rarityStates.ToStateAsync(string.Format(RarityStateAnimatedFormat, (int)rarity)));
            }

            if (isSpecial)
            {
                list.Add(_exclusiveStates.ToStateAsync(SpecialStateAnimated));
            }

            return Task.WhenAll(list);
        }

        public Task HideAsync()
        {
            if (!Active)
            {
                return Task.CompletedTask;
            }

            return AppearanceControl.ToStateAsync("hide_anim");
        }

        /// <summary>
        /// Sends the current model's picked ingredient, so after a shuffle the new ingredient is
        /// the one reported.
        /// </summary>
        private void OnShuffleButtonClicked()
        {
            IngredientClicked(ViewModel.Model.PickedIngredientModel);
        }

        /// <summary>
        /// Only VeryRare, UltraRare and Mythical get the animated stars.
        /// </summary>
        private static bool CheckIfShouldPlayRarityAnimation(RewardRarity rarity)
        {
            return rarity.In(RewardRarity.VeryRare, RewardRarity.UltraRare, RewardRarity.Mythical);
        }

        private void OnShuffleAvailabilityChanged(bool shuffleAvailable)
        {
            UpdateShuffleStates(shuffleAvailable, true);
        }

        /// <summary>
        /// When shuffle is available the arrows are shown; otherwise a change plays the hide
        /// animation, while setup uses the static hidden state.
        /// </summary>
        private void UpdateShuffleStates(bool shuffleAvailable, bool animated)
        {
            _shuffleButton.ToStateSafe(shuffleAvailable ? "active" : "inactive");
            string hideState = animated ? "hide" : "hidden";
            _shuffleAnimationStates.ToStateSafe(shuffleAvailable ? "show" : hideState);
        }

        /// <summary>
        /// Raised when the view model receives a new model: the node is drawn above others for the
        /// whole shuffle, and the new values are applied between the start and end animations.
        /// </summary>
        private async void OnIngredientModelUpdated(ChefNewIngredientModel model)
        {
            using (PrepareToShuffle())
            {
                await AppearanceControl.ToStateAsync("shuffle_start");
                UpdateIngredient();
                await AppearanceControl.ToStateAsync("shuffle_end");
            }
        }

        private void UpdateIngredient()
        {
            var value = ViewModel.Model;
            Amount.SetValue(value.PickedIngredientModel.Amount);
            _rarity.SetRarity(value.Rarity);
            _trading.SetTradable(value.IsTradable);
            Image.SetPath(ViewModel.IngredientImagePath);
            _exclusive.SetVisible(value.IsSpecial);
            _new.SetVisible(value.IsNew);
            _keep.SetVisible(value.IsIngredientFromUncookedDish);
            _signatureStates.ToStateSafe(value.SignatureState);
            // The tooltip is shown only when the layout has it and the model allows pantry
            // amounts.
            if (_actualAmountTooltipStates != null && value.CanUsePantryAmount)
            {
                _actualAmountTooltipStates.ToState("show");
                _actualAmountText.SetText(value.AmountInPantry.ToString());
            }
        }

        /// <summary>
        /// Saves the current draw order, raises it to the maximum and returns a disposable that
        /// restores the saved value; subclasses may override this preparation.
        /// </summary>
        protected virtual IDisposable PrepareToShuffle()
        {
            var drawOrder = _rootNode.DrawOrder;
            _rootNode.DrawOrder = int.MaxValue;
            return new Disposable(() => { _rootNode.DrawOrder = drawOrder; });
        }
    }
}
