/*
 * Mutable holder for a total win, two scene containers (collection panel, left items stack) and
 * the wheels view.
 */
using Monosyne.Scene.V3;
using BB.Slots.Features.BigWinWheels.Views;

namespace BB.Slots.Features.BigWinWheels.Controllers.Parameters
{
    internal class BigWinWheelsRewardPanelsControllerParams
    {
        public long TotalWin;
        public ContainerNode CollectionPanel;
        public ContainerNode LeftItemsStack;
        public IBigWinWheelsView View;
    }
}
