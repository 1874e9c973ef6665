/*
 * Renders one benefit row inside a tier on the tiers map by switching state-driven child nodes
 * (icon, description text, "new" label, striped background) to match a
 * ChefTiersMapPopupTierBenefitViewModel. The scroll list may reuse a view for another model, so
 * SetData detaches from the previous model before subscribing to the new one. After that, only the
 * current model's level-up event can replay the "new" label animation.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using System.Collections.Generic;
    using BB.Assets;
    using Core.Utils;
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

    internal class ChefTiersMapPopupTierBenefitView : UiControl, IDataView<ChefTiersMapPopupTierBenefitViewModel>, IScrollItem
    {
        private readonly IControlComponentHolder _backgroundStates;
        private readonly IControlComponentHolder _benefitIconStates;
        private readonly IControlComponentHolder _newLabelStates;
        private readonly AbstractTextRendererNode _descriptionText;

        private ChefTiersMapPopupTierBenefitViewModel _viewModel;

        public ChefTiersMapPopupTierBenefitView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Only the root node is exposed, so the scroll container handles the whole row as one
            // unit.
            Views = new[] { rootNode };

            // These ids must exist in the row layout, and each must carry the requested component
            // type.
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_bg");
            _benefitIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_icon");
            _newLabelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_label");
            _descriptionText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("description");
        }

        public IReadOnlyList<GameComponent> Views { get; }

        /// <summary>
        /// Size is taken from the laid-out content bounds, so row spacing follows the actual row
        /// contents.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(ChefTiersMapPopupTierBenefitViewModel model, int tag = 0)
        {
            // The first call has no previous model. Later calls detach the old handler so a
            // recycled row never reacts to a model it no longer shows.
            if (_viewModel != null)
            {
                _viewModel.CurrentTierLevelUpAnimationTriggered -= OnCurrentTierLevelUpAnimationTriggered;
            }

            _viewModel = model;
            _viewModel.CurrentTierLevelUpAnimationTriggered += OnCurrentTierLevelUpAnimationTriggered;
            // The state name is built from the id, so IconId 3 selects state "type_3". The layout
            // needs a state for every icon id in use.
            _benefitIconStates.ToState($"type_{model.IconId}");
            _descriptionText.SetText(model.Description);
            _newLabelStates.ToState(model.IsNew ? "show" : "hide");
            // IsEven comes from the row's index parity, which alternates the background for
            // striped rows.
            _backgroundStates.ToState(model.IsEven ? "on" : "off");
        }

        private void OnCurrentTierLevelUpAnimationTriggered()
        {
            // Only rows still flagged new play the label animation. Other rows keep the state
            // SetData gave them.
            if (_viewModel.IsNew)
            {
                _newLabelStates.ToState("show_anim");
            }
        }
    }
}
