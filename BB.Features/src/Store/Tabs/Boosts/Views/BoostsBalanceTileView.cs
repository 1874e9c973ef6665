/*
 * Builds a boosts balance tile from its root node, passing that same node to the two injected
 * factories to create the title and table components, and reports its size from the root node's
 * bounding rectangle.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    [UsedImplicitly]
    internal class BoostsBalanceTileView : UiControl, IBoostsBalanceTileView
    {
        public BoostsBalanceTileView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IBoostsBalanceTitleComponent> titleComponentFactory, Func<ContainerNode, IBoostsBalanceTileTableComponent> tableComponentFactory) : base(rootNode, contentManager)
        {
            TitleComponent = titleComponentFactory.Invoke(rootNode);
            TableComponent = tableComponentFactory.Invoke(rootNode);
        }

        public IBoostsBalanceTitleComponent TitleComponent { get; }
        public IBoostsBalanceTileTableComponent TableComponent { get; }
        public Size Size => _rootNode.BoundingRect.Size();
    }
}
