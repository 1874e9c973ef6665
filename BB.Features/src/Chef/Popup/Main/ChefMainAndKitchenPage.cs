/*
 * Builds one chef page that holds both a main page and a kitchen page, creating each one through
 * its injected factory on the same root node once the base page has been set up with it.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Kitchen;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main
{
    internal class ChefMainAndKitchenPage : ChefPageBase, IChefMainAndKitchenPage
    {
        public ChefMainAndKitchenPage(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefMainPage> mainPageFactory,
            Func<ContainerNode, IChefKitchenPage> kitchenPageFactory)
            : base(rootNode, contentManager)
        {
            // Both factories receive the very root node passed to the base constructor, so the two
            // pages are built on one container node.
            MainPage = mainPageFactory(rootNode);
            KitchenPage = kitchenPageFactory(rootNode);
        }

        public IChefMainPage MainPage { get; }

        public IChefKitchenPage KitchenPage { get; }
    }
}
