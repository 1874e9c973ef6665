/*
 * Binds one row of the community popup. The constructor resolves the icon state holder, text node,
 * layout element and link button by id. SetupView fills the row from a config, and a click on the
 * link button raises Clicked with that same config.
 */
using System;
using BB.Assets;
using BB.Features.Community.Configs;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Layouts;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class FaceliftCommunityPopupItemView: UiControl, IFaceliftCommunityPopupItemView
    {
        public event Action<CommunityPopupItemConfig> Clicked = _ => { };

        private readonly IControlComponentHolder _iconStates;
        private readonly AbstractTextRendererNode _messageTextNode;
        /// <summary>
        /// Set by SetupView and passed to Clicked, so it stays null until SetupView runs, and a
        /// click before that raises Clicked with null.
        /// </summary>
        private CommunityPopupItemConfig _itemConfig;

        public FaceliftCommunityPopupItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
               : base(rootNode, contentManager)
        {
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_states");
            _messageTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_text");
            // Exposed so a layout group can place this row using the bounds defined in the scene.
            LayoutElementInterface = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("item_bounds_layout").LayoutElement;
            rootNode.FindByIdAndVerify<AbstractButtonNode>("link_btn").Clicked += OnClicked;
        }

        public ILayoutElement LayoutElementInterface { get; }

        public void SetupView(CommunityPopupItemConfig itemConfig)
        {
            _itemConfig = itemConfig;
            _iconStates.ToState(itemConfig.IconState);
            _messageTextNode.SetText(itemConfig.Message);
        }

        private void OnClicked()
        {
            Clicked(_itemConfig);
        }
    }
}
