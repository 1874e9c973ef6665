/*
 * An item row in the community popup. The constructor finds the icon-state holder, text node and
 * link button by id. SetupView stores the config and applies its icon state and message. A link
 * button click raises Clicked with the stored config, which is null if SetupView has not run yet.
 */
using System;
using BB.Assets;
using BB.Features.Community.Configs;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Community.Views
{
    public class CommunityPopupItemView : UiControl, ICommunityPopupItemView
    {
        /// <summary>
        /// Starts with an empty handler, so Clicked can be raised without a null check even when
        /// nobody has subscribed.
        /// </summary>
        public event Action<CommunityPopupItemConfig> Clicked = _ => { };

        private readonly IControlComponentHolder _iconStates;
        private readonly AbstractTextRendererNode _messageTextNode;

        /// <summary>
        /// Set only by SetupView. OnClicked passes it on as it stands.
        /// </summary>
        private CommunityPopupItemConfig _itemConfig;

        public CommunityPopupItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_states");
            _messageTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_text");

            var linkButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("link_btn");
            // The handler is attached once, in the constructor. Later SetupView calls only change
            // the config that clicks report.
            linkButtonNode.Clicked += OnClicked;
        }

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
