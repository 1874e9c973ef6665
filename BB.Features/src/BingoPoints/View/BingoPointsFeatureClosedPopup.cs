/*
 * Defines a framed popup with no members of its own; its constructor passes the root node, content
 * manager and UI factory to the base and sets the title.
 */
using BB.Assets;
using BB.Features.Views.Generic;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BingoPoints.View
{
    internal class BingoPointsFeatureClosedPopup : PopupWithFrame<Unit>, IBingoPointsFeatureClosedPopup
    {
        public BingoPointsFeatureClosedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            Title = "Bingo points";
        }
    }
}
