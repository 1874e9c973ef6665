/*
 * A tooltip view that shows an amount string at a given container node.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsNotEnoughPointsToolTip : IContentView
    {
        void ShowInfo(ContainerNode node, string amount);
    }
}
