/*
 * Connects the garden page's back and info buttons in the node tree to its two events, and exposes
 * the scaled content container found under the same root node.
 */
using System;
using BB.Features.Chef.Popup.Common;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.Garden
{
    internal class ChefGardenPage : ChefPageBase, IChefGardenPage
    {
        /// <summary>
        /// Both events start with an empty handler, so the Invoke calls in the click relays never
        /// hit a null delegate even when nothing has subscribed.
        /// </summary>
        public event Action BackButtonClicked = () => {};
        public event Action InfoButtonClicked = () => {};

        public ContainerNode ScaledContent { get; }

        public ChefGardenPage(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_back").Clicked += () => BackButtonClicked.Invoke();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_i").Clicked += () => InfoButtonClicked.Invoke();
            
            ScaledContent = rootNode.FindByIdAndVerify<ContainerNode>("scaled_content");
        }
    }
}
