/*
 * Renders one tier column of the map: background shape by list position, tier art, lock/unlock
 * state, the tier's point target, its mid-tier gifts and a glow. SetData binds a content item view
 * model and swaps event subscriptions when the view is reused. From then on, model events drive
 * the tier animation and glow, and the tier button forwards clicks back to the model. An injected
 * factory builds the gift component on the "gift_pb_plc" container, and the view disposes that
 * component with itself. GetMidTierGiftViewToAnimate finds the gift view that a progress step
 * crosses.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.Content;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Monosyne.MVC;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using UI.ModelView;
    using MidTierReward;
    using BB.Assets;

    internal class ChefTiersMapPopupTierItemView : UiControl, IDataView<ChefTiersMapPopupContentItemViewModel>, IScrollItem
    {
        private const string TierAnimationNodeId = "tier_animation";

        private readonly AbstractNode _backgroundNode;
        private readonly IControlComponentHolder _backgroundStates;
        private readonly IControlComponentHolder _tierStates;
        private readonly IControlComponentHolder _slideTypeStates;
        private readonly AbstractButtonNode _tierButton;
        private readonly IControlComponentHolder _tierAnimationStates;
        private readonly IChefTiersMapMidTierGiftsComponent _midTierGifts;
        private readonly AbstractTextRendererNode _tierPointsText;
        private readonly IControlComponentHolder _glowStates;

        /// <summary>
        /// Holds the currently bound model. It is protected and SetData is virtual, so derived
        /// views can extend the binding.
        /// </summary>
        protected ChefTiersMapPopupContentItemViewModel ViewModel;

        public ChefTiersMapPopupTierItemView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefTiersMapMidTierGiftsComponent> midTierRewardsFactory)
            : base(rootNode, contentManager)
        {
            Views = new[] { rootNode };

            _backgroundNode = rootNode.FindByIdAndVerify<AbstractNode>("bg");
            // The same "bg" node is fetched twice: once as a node for measuring and once as a
            // state holder.
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg");
            _tierAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(TierAnimationNodeId);
            _tierStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier");
            _slideTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("type");
            _tierButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("tier_btn");
            // Subscribed once for the view's lifetime and detached in OnDispose. Model events, by
            // contrast, follow each SetData call.
            _tierButton.Clicked += OnTierButtonClicked;
            _midTierGifts = midTierRewardsFactory(rootNode.FindByIdAndVerify<ContainerNode>("gift_pb_plc"));
            _tierPointsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tier_pt_next");
            _glowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_glow");
        }

        public IReadOnlyList<GameComponent> Views { get; }

        /// <summary>
        /// Size comes from the background node rather than the whole content, so decorations
        /// outside the background do not change scroll spacing.
        /// </summary>
        public Size ItemSize => _backgroundNode.BoundingRect.Size();

        public virtual void SetData(ChefTiersMapPopupContentItemViewModel model, int tag = 0)
        {
            // Detach from the previous model so a reused view only reacts to the model it
            // currently shows.
            if (ViewModel != null)
            {
                ViewModel.CurrentTierLevelUpAnimationTriggered -= OnCurrentTierLevelUpAnimationTriggered;
                ViewModel.GlowStateChanged -= OnGlowStateChanged;
            }

            ViewModel = model;
            ViewModel.CurrentTierLevelUpAnimationTriggered += OnCurrentTierLevelUpAnimationTriggered;
            ViewModel.GlowStateChanged += OnGlowStateChanged;
            _slideTypeStates.ToState(model.PositionIndex == 0 ? "first" : "default");

            // The last item gets "big_last" even when it is also first, so a one-tier map with
            // PositionIndex 0 and IsLastItem set uses "big_last". Other first items get
            // "big_first", and middle items get "small".
            if (model.PositionIndex == 0 || model.IsLastItem)
            {
                _backgroundStates.ToState(model.IsLastItem ? "big_last" : "big_first");
            }
            else
            {
                _backgroundStates.ToState("small");
            }

            // Tier art is chosen by id, so tier id 4 selects state "tier_4".
            _tierStates.ToState($"tier_{model.Tier.Id}");
            _tierAnimationStates.ToState(model.IsTierCompleted ? "unlocked" : "locked");

            _midTierGifts.SetData(model.Tier.MidTierGifts);
            _tierPointsText.SetText(model.Tier.PointsTarget.ToCommaSeparatedString());
            // The initial binding hides the glow without animation. Only later changes in
            // OnGlowStateChanged use "hide_anim".
            _glowStates.ToState(ViewModel.ShouldShowGlow ? "show" : "hide");
        }

        public IChefTiersMapMidTierGiftView GetMidTierGiftViewToAnimate(MidTierGiftProgressModel progressModel)
        {
            // First throws when no gift view falls in the step's point range, so this must only be
            // called for a step known to cross a gift.
            return _midTierGifts.MidTierGiftViews.First(m => progressModel.IsAffectedGift(m.Model));
        }

        protected override void OnDispose()
        {
            _tierButton.Clicked -= OnTierButtonClicked;
            _midTierGifts.Dispose();
            base.OnDispose();
        }

        private void OnCurrentTierLevelUpAnimationTriggered()
        {
            _tierAnimationStates.ToState("anim");
        }

        private void OnTierButtonClicked()
        {
            ViewModel.RaiseTierButtonClicked();
        }

        private void OnGlowStateChanged()
        {
            // Runs whenever the model's glow flag changes. Turning the glow off plays the hide
            // animation instead of cutting it.
            _glowStates.ToState(ViewModel.ShouldShowGlow ? "show" : "hide_anim");
        }
    }
}
