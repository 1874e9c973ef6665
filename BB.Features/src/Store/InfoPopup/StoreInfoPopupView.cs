/*
 * Store info popup that hosts a content view centred inside its content placeholder, plus an info
 * button. Once a loot tooltip model is set, the button is switched to its shown state, and its
 * clicks are reported together with the tooltip placeholder node through InfoButtonClicked.
 * Displaying the tooltip itself is left to subscribers.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.LootInformation.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Store.InfoPopup
{
    public class StoreInfoPopupView : Popup<Unit>, IStoreInfoPopupView
    {
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nothing is
        /// subscribed.
        /// </summary>
        public event Action<ContainerNode, LootInfoTooltipModel> InfoButtonClicked = (a, b) => { };

        private readonly ContainerNode _contentPlaceholder;
        private readonly IControlComponentHolder _infoButtonStates;
        private readonly ContainerNode _infoTooltipPlaceholder;

        private LootInfoTooltipModel _lootInfoTooltipModel;

        public StoreInfoPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _contentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("content");
            _infoTooltipPlaceholder = rootNode.FindById<ContainerNode>("tooltip_placeholder");
            _infoButtonStates = rootNode.FindById<IControlComponentHolder>("info_button_states");
            var infoButton = rootNode.FindById<AbstractButtonNode>("info_button");
            infoButton.Clicked += InnerInfoButtonClicked;
            HandleCloseButton(rootNode.FindById<ButtonNode>("btn_close"));
        }

        /// <summary>
        /// A null model leaves the info button in whatever state it already had; only a non-null
        /// model switches it to "show".
        /// </summary>
        public void SetLootTooltipModel(LootInfoTooltipModel lootInfoTooltipModel)
        {
            _lootInfoTooltipModel = lootInfoTooltipModel;
            if (_lootInfoTooltipModel != null)
            {
                _infoButtonStates.ToState("show");
            }
        }

        public void SetContent(IContentView content)
        {
            var contentRootNode = content.Content;
            _contentPlaceholder.AddChild(content);
            contentRootNode.TransformModel.Origin = contentRootNode.BoundingRect.GetMidpoint();

            var contentScreenAlignmentNode = new ScreenAlignmentNode(_rootNode.Game)
            {
                HAlignment = HAlignment.Center,
                VAlignment = VAlignment.Center
            };
            // The alignment node takes the placeholder's rectangle, and the content is then
            // wrapped in it with centre alignment on both axes.
            contentScreenAlignmentNode.BoundingRect = _contentPlaceholder.BoundingRect;
            contentRootNode.WrapWithNode(() => contentScreenAlignmentNode);
        }

        private void InnerInfoButtonClicked()
        {
            // The model is still null here if SetLootTooltipModel was never given one.
            InfoButtonClicked(_infoTooltipPlaceholder, _lootInfoTooltipModel);
        }
    }
}
