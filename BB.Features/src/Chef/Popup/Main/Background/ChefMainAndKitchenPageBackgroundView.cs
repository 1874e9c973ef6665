/*
 * Wraps the root node of the combined chef background and builds its main-page and kitchen-page
 * sub-views through injected factories. It exposes both sub-views so a controller can pass each
 * one to its own child controller.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Kitchen.Background;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Chef.Popup.Main.Background
{
    internal class ChefMainAndKitchenPageBackgroundView : UiControl, IChefMainAndKitchenPageBackgroundView
    {
        public ChefMainAndKitchenPageBackgroundView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IChefMainPageBackgroundView> mainViewFactory,
            Func<ContainerNode, IChefKitchenPageBackgroundView> kitchenViewFactory) :
            base(rootNode, contentManager)
        {
            // Both factories receive the same root node, so each sub-view looks up its own nodes
            // inside one shared hierarchy instead of owning a separate subtree.
            MainPageBackground = mainViewFactory(rootNode);
            KitchenPageBackground = kitchenViewFactory(rootNode);
        }

        public IChefMainPageBackgroundView MainPageBackground { get; }
        public IChefKitchenPageBackgroundView KitchenPageBackground { get; }
    }
}
